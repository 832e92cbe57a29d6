using UnityEngine;

/// <summary>
/// Opens the account views: log in to an existing account, create (bind) an account, choose the
/// first nickname and change it. A view not in the scene is loaded once from ui/Login and kept
/// under the UI camera; ViewBase registers it with UIManager.
/// </summary>
public class LoginManager
{
    private const string LoginViewPath = "ui/Login/";

    private static LoginManager _instance;

    public static LoginManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LoginManager();
            }
            return _instance;
        }
    }

    private LoginManager()
    {
    }

    public void OpenLoginView()
    {
        OpenView(typeof(ViewLogin));
    }

    public void OpenCreateIDView()
    {
        OpenView(typeof(ViewCreateID));
    }

    public void OpenFirstNickNameView()
    {
        OpenView(typeof(ViewFirstNickName));
    }

    public void OpenChangeNameView()
    {
        OpenView(typeof(ViewChangeName));
    }

    /// <summary>
    /// Runs when the home base has loaded. On a device that kept no account of its own, a player
    /// who already has a bound account is offered to log in to it.
    /// </summary>
    public void ShowLoginView(bool hasLocalRecord)
    {
        if (hasLocalRecord || MapDataCollection.HasBinded || !ConfigManager.CanSwitchLeAccount || EventManage.Instance.GetEventRun)
        {
            return;
        }
        OpenLoginView();
    }

    /// <summary>
    /// Reminds a player whose game is bound to no account that binding keeps it safe.
    /// </summary>
    public void ShowBindText()
    {
        if (MapDataCollection.HasBinded)
        {
            return;
        }
        LeTextAnimatorManager.ThrowScreenEffect("ui/TextEffect/ScreenTextEffect", Localization.instance.Get("HINT_CLIENT_BIND_ACCOUNT"), Color.white, false, 0);
    }

    private static void OpenView(System.Type type)
    {
        ViewBase view = UIManager.Instance.GetViewByType(type);
        if (view == null)
        {
            GameObject prefab = Resources.Load(LoginViewPath + type.Name) as GameObject;
            if (prefab == null)
            {
                DebugLog.LogWarning("Can't find view " + type.Name);
                return;
            }
            GameObject go = Object.Instantiate(prefab) as GameObject;
            go.transform.parent = UIManager.Instance.uiCamera.transform;
            go.transform.localScale = Vector3.one;
            view = go.GetComponent(type) as ViewBase;
            if (view == null)
            {
                return;
            }
            view.InitAndAddToViewManager();
        }
        view.ActiveAnim();
    }
}
