/*
 * Camera shake gated by priority. playShake starts a shake only when its priority is strictly
 * above the one currently held. It applies the chosen level's decay and intensity preset to the
 * CameraShake component on the main camera, then holds that priority for step seconds. Update must
 * be called every frame to count the time and drop the priority back to 0, so lower requests can
 * shake again.
 */
using UnityEngine;

public class CameraShakeManager
{
    const float DecayWeak = 0.012f;
    const float IntensityWeak = 0.3f;
    const float DecayMedium = 0.025f;
    const float IntensityMedium = 0.6f;
    const float DecayStrong = 0.02f;
    const float IntensityStrong = 0.9f;
    public enum ShakeLevel
    {
        weak,
        medium,
        strong,
    }
    /// <summary>
    /// Shared by all callers; found when Nested initialises and fetched again whenever it is still
    /// null.
    /// </summary>
    private static  CameraShake cameraShake = null;  //脚本的调用入口
    private float nowStep = 0.0f;
    private float deltaTime = 0.0f;
    private int nowPriority = 0;

    /// <summary>
    ///   Singleton
    /// </summary>
    class Nested
    {
        internal static readonly CameraShakeManager instance = new CameraShakeManager();
        static Nested()
        {
            // Reads Camera.mainCamera, so a main camera must exist the first time Instance is
            // read.
            cameraShake = (Camera.mainCamera.GetComponent("CameraShake")) as CameraShake; //脚本的调用入口
        }
    }
    private CameraShakeManager() { }
    public static CameraShakeManager Instance
    {
        get
        {
            return Nested.instance;
        }
    }

    public void SetCameraPos(Vector3 pos)
    {
        if(cameraShake == null)
            cameraShake = (Camera.mainCamera.GetComponent("CameraShake")) as CameraShake;//脚本的调用入口
        cameraShake.originPosition = pos;
    }
    /// <summary>
    /// 开始震动.
    /// </summary>
    /// <param name="level">  震动强度 </param>
    /// <param name="step">   震动时间</param>
    /// <param name="priority"> 优先级  </param>
    public void playShake(ShakeLevel level, float step, int priority)
    {
        // Example: with nothing held, (weak, 0.5, 1) plays and holds 1. Another priority-1 request
        // is then ignored, while a priority-2 one replaces it. A priority of 0 or less never
        // plays.
        if (priority > nowPriority)
        {
            PlayShake(level);
            nowStep = step;
            deltaTime = 0.0f;
            nowPriority = priority;
        }
    }

    private void PlayShake(ShakeLevel level)
    {
        if (cameraShake == null)
            cameraShake = (Camera.mainCamera.GetComponent("CameraShake")) as CameraShake;
        if (cameraShake == null)
            return;
        switch (level)
        {
            case ShakeLevel.weak:
                cameraShake.Decay = DecayWeak;
                cameraShake.Intensity = IntensityWeak;
                break;
            case ShakeLevel.medium:
                cameraShake.Decay = DecayMedium;
                cameraShake.Intensity = IntensityMedium;
                break;
            case ShakeLevel.strong:
                cameraShake.Decay = DecayStrong;
                cameraShake.Intensity = IntensityStrong;
                break;
        }
        cameraShake.Shake();
    }

    public void Update()
    {
        if (nowPriority > 0)
        {
            // Checked before the frame time is added, so with step 0 the priority is released on
            // the next Update.
            if (deltaTime >= nowStep)
            {
                nowPriority = 0;
            }
            deltaTime += Time.deltaTime;
        }
    }
}
