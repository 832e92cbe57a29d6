using UnityEngine;

/// <summary>
/// The credits: the text rolls up by itself at scrollSpeed and starts again from below once it
/// has left the top. While the player holds it the roll stops, and a drag moves it by hand.
/// </summary>
[AddComponentMenu("UI/Views/ViewCredit")]
class ViewCredit : ViewBase
{
    public Transform content;

    /// <summary>
    /// Units per second.
    /// </summary>
    public float scrollSpeed = 30f;

    /// <summary>
    /// Height of the rolling text; one full roll covers it and the visible height.
    /// </summary>
    public float contentHeight = 1200f;

    public float viewHeight = 640f;

    [HideInInspector]
    public bool isPress;

    private float _startY;

    protected override void Init()
    {
        base.Init();
        if (content != null)
        {
            _startY = content.localPosition.y;
        }
    }

    public void OpenView()
    {
        ActiveAnim();
        if (content != null)
        {
            SetOffset(0f);
        }
    }

    public void MoveDelta(float delta)
    {
        if (content != null)
        {
            SetOffset(content.localPosition.y - _startY + delta);
        }
    }

    protected override void OnUpdate()
    {
        if (!isPress && content != null)
        {
            SetOffset(content.localPosition.y - _startY + scrollSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Keeps the offset within one roll, so the text wraps around at both ends.
    /// </summary>
    private void SetOffset(float offset)
    {
        float roll = contentHeight + viewHeight;
        if (roll > 0f)
        {
            offset = Mathf.Repeat(offset, roll);
        }
        Vector3 pos = content.localPosition;
        pos.y = _startY + offset;
        content.localPosition = pos;
    }
}
