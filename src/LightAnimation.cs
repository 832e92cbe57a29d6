/*
 * Makes a tk2d sprite flicker: after a random wait it fades alpha from 1 down to DarkDegree over
 * one half-cycle and back up over another, then draws a new half-cycle length and wait. Nothing
 * advances while the sprite is missing or inactive.
 */
using UnityEngine;

public class LightAnimation : MonoBehaviour {
    public tk2dAnimatedSprite animatedSprite;

    public float MaxCycleTime = 10f;
    public float CycleRandomRange = 5f;
    public float MaxStayTime = 5f;
    public float DarkDegree = 0.5f;

    private float _cycleTime;
    private float _nowCycleTime;

    private float _stayTime;
    private float _nowAlpha;


    void Start()
    {
        // Half-cycle length is half of a random duration in [MaxCycleTime - CycleRandomRange,
        // MaxCycleTime]; the defaults give 2.5 to 5 seconds.
        _cycleTime = Random.Range(MaxCycleTime - CycleRandomRange, MaxCycleTime) / 2;
        _nowCycleTime = _cycleTime;

        _stayTime = Random.Range(0, MaxStayTime);
        _nowAlpha = 1;
    }

    void Update()
    {
        if (animatedSprite != null && animatedSprite.gameObject.activeSelf)
        {
            if(_stayTime > 0)
            {
                _stayTime -= Time.deltaTime;
            }
            else
            {
                // The counter runs from +_cycleTime down to -_cycleTime: above 0 the lerp factor
                // rises from 0 to 1 (darkening), below 0 it falls back to 0.
                if (_nowCycleTime >= 0)
                {
                    _nowAlpha = Mathf.Lerp(1, DarkDegree, (_cycleTime - _nowCycleTime) / _cycleTime);
                }
                else if (_nowCycleTime > -_cycleTime)
                {
                    _nowAlpha = Mathf.Lerp(1, DarkDegree, (_cycleTime + _nowCycleTime) / _cycleTime);
                }
                else
                {
                    _nowAlpha = 1;
                    _cycleTime = Random.Range(MaxCycleTime - 5.0f, MaxCycleTime) / 2;
                    _nowCycleTime = _cycleTime;
                    _stayTime = Random.Range(0, MaxStayTime);
                }
                _nowCycleTime -= Time.deltaTime;


                var color = animatedSprite.color;
                color.a = _nowAlpha;
                animatedSprite.color = color;
            }
        }
    }
}
