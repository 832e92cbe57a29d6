/*
 * Jitters the object's position around a saved origin each frame. The random offset radius shrinks
 * by a fixed step until it reaches zero.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Vector3 originPosition;

    public float Decay = 0.0015f;
    public float Intensity = 0.03f;

    private float shake_decay;
    private float shake_intensity;
    private bool _isShaking;

    void Update()
    {
        if (_isShaking)
        {
            if (shake_intensity > 0)
            {
                transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
                // With the default values, 0.03 shrinks by 0.0015 per frame, so a shake lasts
                // about 20 frames.
                shake_intensity -= shake_decay;
            }
            else
            {
                _isShaking = false;
            }
        }
    }

    public bool IsShaking
    {
        get
        {
            return _isShaking;
        }
    }

    public void Shake()
    {
        // The origin is captured only when idle, so repeated calls restart the intensity without
        // moving the centre.
        if (!_isShaking)
            originPosition = transform.position;
        _isShaking = true;

        shake_intensity = Intensity;
        shake_decay = Decay;
    }
}
