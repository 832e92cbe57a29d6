/*
 * Shows a range indicator whose own scale encodes a far range and whose inside object's scale
 * encodes a near range relative to it. Show can attach it to a focus transform and start a pop
 * animation that Update drives, overshooting the far range by 3 and settling back onto it. Hide
 * cancels any running animation, restores the resting scale and deactivates the object and its
 * children.
 */
using UnityEngine;

class RangeViewer : MonoBehaviour
{
    const float _speed = 100;

    public GameObject inside;
    
    bool _isShow = false;

    float _nearRange = 0;
    float _farRange = 1;
    float _deltaRange;
    float _animatNum = _speed;
    bool _isAnimated = false;

    /// <summary>
    /// Set by Show when a transform is given and cleared by Hide.
    /// </summary>
    Transform _foucsUnit = null;

    public void SetFarRange(float r)
    {
        // The far range is drawn at ten times r, so r 2 gives scale 20; Hide and Update restore
        // this same factor.
        gameObject.transform.localScale = new Vector3(r * 10, r * 10);
        _farRange = r;
    }

    public void SetNearRange(float r)
    {
        _nearRange = r;
        // The inside object is scaled by the near/far ratio, so near 3 with far 6 gives 0.5; call
        // SetFarRange first so the ratio uses the current far range.
        inside.transform.localScale = new Vector3(_nearRange / _farRange, _nearRange / _farRange);
    }

    public void SetXZRange(float r)
    {
        _nearRange = _farRange = r;

        // The first child's scale is saved before inside is rescaled and written back afterwards,
        // so this call leaves that child's local scale as it was.
        Vector3 parentScale = Vector3.one;
        if (inside != null && inside.transform.childCount > 0 && inside.transform.GetChild(0) != null)
        {
            parentScale = inside.transform.GetChild(0).localScale;
        }
        
        inside.transform.localScale = new Vector3(r, r, r);

        if (inside != null && inside.transform.childCount > 0 && inside.transform.GetChild(0) != null)
        {
            inside.transform.GetChild(0).localScale = parentScale;
        }
    }

    public void Show()
    {
        _isShow = true;
        gameObject.SetActiveRecursively(_isShow);
    }

    public Transform FoucsUnit
    {
        get { return _foucsUnit; }
    }

    public void Show(Transform foucsUnit, bool animated = false)
    {
        if (animated)
        {
            _isAnimated = true;
            _deltaRange = _farRange - 10;
            _animatNum = _speed;
            gameObject.transform.localScale = new Vector3(0, 0);
        }

        Show();

        if (foucsUnit != null)
        {
            _foucsUnit = foucsUnit;
            // Placed 25 units along the camera's forward from the unit and parented to it, so it
            // moves with the unit.
            Vector3 pos = foucsUnit.position + Camera.mainCamera.transform.forward * 25;
            transform.position = pos;
            transform.parent = foucsUnit;
        }

    }

    public void Hide()
    {
        // Cancelling mid-animation resets speed and scale, so the next animated Show starts from
        // rest.
        if (_isAnimated)
        {
            _isAnimated = false;
            _animatNum = _speed;
            gameObject.transform.localScale = new Vector3(_farRange * 10, _farRange * 10);
        }

        _foucsUnit = null;
        _isShow = false;
        gameObject.SetActiveRecursively(_isShow);
    }



    void Update()
    {
        if (_isAnimated)
        {
            // Far range 5: the range starts at -5 and rises at 100 per second to 8 (far + 3) in
            // about 0.13 s, then falls back to 5 in about 0.03 s, where the scale snaps to 50.
            _deltaRange = _deltaRange + _animatNum * Time.deltaTime;
            gameObject.transform.localScale = new Vector3(_deltaRange * 10, _deltaRange * 10);

            if (_deltaRange >= _farRange + 3)
            {
                _animatNum = -_speed;
            }

            // The negative-speed check limits this stop test to the way back down; on the way up
            // the range starts below the far range and would stop at once.
            if (_deltaRange <= _farRange && _animatNum < 0)
            {
                _isAnimated = false;
                _animatNum = _speed;
                gameObject.transform.localScale = new Vector3(_farRange * 10, _farRange * 10);
            }
        }
    }
}
