using UnityEngine;

/// <summary>
/// The loading screen and the scene switches. StartUnLoading covers the screen and goes through
/// the ui_loading scene to LevelLoading.nextLevel; when the new scene has set itself up, Level
/// calls StartLoading and, a moment later, EndLoading, which uncovers it. The busy animation
/// (PlayLoadingAnim/StopLoadingAnim) shows while the game waits for the server. The screen lives
/// on an object that survives scene loads.
/// </summary>
class LoadManager
{
    private const string LoadingScene = "ui_loading";
    private const string HomeScene = "ui_001";

    private static LoadManager _instance;
    public static LoadManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoadManager();
            }
            return _instance;
        }
    }

    public ViewLoading viewLoading;

    private bool _loadingScreenShown = true;

    private LoadManager()
    {
        GameObject prefab = Resources.Load("ui/ViewLoading") as GameObject;
        GameObject obj = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject("ViewLoading");
        Object.DontDestroyOnLoad(obj);
        viewLoading = obj.GetComponent<ViewLoading>() ?? obj.AddComponent<ViewLoading>();
        ShowLoadingScreen(true);
        SetLoadingProcess(0);
        StopLoadingAnim();
    }

    /// <summary>
    /// The new scene is ready: the bar is full and the screen starts to clear.
    /// </summary>
    public void StartLoading()
    {
        SetLoadingProcess(1);
        StopLoadingAnim();
    }

    public void EndLoading()
    {
        ShowLoadingScreen(false);
    }

    /// <summary>
    /// Covers the screen and leaves the scene for the loading scene, which then loads
    /// LevelLoading.nextLevel.
    /// </summary>
    public void StartUnLoading()
    {
        ShowLoadingScreen(true);
        SetLoadingProcess(0);
        Application.LoadLevel(LoadingScene);
    }

    /// <summary>
    /// Goes back to the home scene with a full login, as after a change of account.
    /// </summary>
    public void StartRelogin()
    {
        Level.bNeedLogin = true;
        PlayerNetStateManager.getInstance().IsLoginInSuccess = false;
        LevelLoading.nextLevel = HomeScene;
        StartUnLoading();
    }

    public void PlayLoadingAnim()
    {
        if (viewLoading.loadingAnim != null)
        {
            viewLoading.loadingAnim.SetActive(true);
        }
    }

    public void StopLoadingAnim()
    {
        if (viewLoading.loadingAnim != null)
        {
            viewLoading.loadingAnim.SetActive(false);
        }
    }

    public void SetLoadingProcess(float process)
    {
        if (viewLoading.processBar != null)
        {
            viewLoading.processBar.sliderValue = Mathf.Clamp01(process);
        }
    }

    public bool IsLoadingScreenShown()
    {
        return _loadingScreenShown;
    }

    /// <summary>
    /// Keeps the account the player has just logged in to and starts the game again with it.
    /// </summary>
    public static void ChangeAccountAndRestartGame(string email, long pgid)
    {
        LoginHelper.Instance.StoreAccountInfo(email, pgid, true);
        if (Level.Instance != null)
        {
            Level.OnBackHome(true);
        }
        else
        {
            Instance.StartRelogin();
        }
    }

    private void ShowLoadingScreen(bool show)
    {
        _loadingScreenShown = show;
        if (viewLoading.uiRoot != null)
        {
            viewLoading.uiRoot.gameObject.SetActive(show);
        }
    }
}
