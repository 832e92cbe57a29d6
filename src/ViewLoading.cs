using UnityEngine;

/// <summary>
/// The loading screen: its own UI root and camera (so it stays over scene changes), the progress
/// bar and the busy animation. LoadManager drives it.
/// </summary>
class ViewLoading : MonoBehaviour
{
    public UIRoot uiRoot;
    public Camera uiCamera;
    public UISlider processBar;
    public GameObject loadingAnim;
}
