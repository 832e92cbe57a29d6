/*
 * Runs one game scene from load to unload as a singleton: Awake calls Init, which starts
 * CheckLoadComplete to wait for the UI, log in or load character data, build the player role, load
 * the scene and preload effects, then set _bInit. Update and LateUpdate do game work only once
 * _bInit is true. Leaving a scene goes through the static On* methods, which store a delegate in
 * _delGotoLevel and start UnLoad. UnLoad saves, drains network messages, cleans the managers,
 * destroys this object and then runs that delegate. The player role lives in a static copy so it
 * survives scene changes until a relogin.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using UnityEngine;

using Navigation.Agent;
using Message;


#pragma warning disable 0414

class Level : MonoBehaviour
{
    //===single========
    private static volatile Level _instance;
    /// <summary>
    /// Guards the double-checked lookup in Instance. _instance is volatile so a thread that sees it
    /// non-null also sees the assigned object.
    /// </summary>
    private static readonly object Lock = new object();

    private Level()
    {
    }

    public static Level Instance
    {
        get
        {
            // The outer null test avoids taking the lock on every access once an instance is
            // cached. The inner test stops a second thread from repeating the scene search after
            // the first has filled it.
            if (_instance == null)
            {
                lock (Lock)
                {
                    if (_instance == null)
                    {
                        // The scene search can find nothing, for example after UnLoad has
                        // destroyed the object. The property then returns null, and callers such
                        // as OnBackHome check for that.
                        Level instance = FindObjectOfType(typeof (Level)) as Level;
                        if (instance != null)
                            _instance = instance;
                    }
                }
            }

            return _instance;
        }
    }

    //============= Fps ======
    private int r;
    /// <summary>
    /// Holds the current scene colour channels scaled from the 0–1 range to 0–255 and truncated.
    /// They are set at the end of Init.
    /// </summary>
    private int g;
    private int b;

    //===gameobject===
    public ViewBase interfaceView;
    public SceneBase gameScene;

    public MenuBuild menuBuild;

    public LeUIRoot gameUIRoot;

    public RangeViewer rangeViewer;
    public CameraShake CameraShake;

    /// <summary>
    /// Both records are static and loaded lazily on first access, so they outlive a scene change.
    /// </summary>
    private static SettingData _settingData;
    private static MailAndEventData _mailAndEventData;

    public ControllerManager controllerManager = new ControllerManager();

    private Role _playerRole = null;
    public UnitManager unitManager = new UnitManager();
    /// <summary>
    /// Holds the pending scene transition chosen by OnAttack, OnBackHome and the other static On*
    /// methods. UnLoad calls it once teardown is done and then clears it, so a non-null value means
    /// a transition is in progress.
    /// </summary>
    private static Level._DelGotoLevel _delGotoLevel = null;
    /// <summary>
    /// Stores the pause moment as seconds from today's date. On resume, PvP attack time is advanced
    /// by the difference. -1 means no pause has been recorded yet.
    /// </summary>
    private long _pauseTime = -1;
    /// <summary>
    /// Stores the pause moment in milliseconds. CheckAndReloadFromPauseTimeOut compares it with the
    /// current time to decide whether to force a relogin.
    /// </summary>
    private long _lastPauseTime = -1;
    private TileMap _protectRangeTileMap;

    /// <summary>
    /// Becomes true only at the very end of CheckLoadComplete and false again in UnLoad. It gates
    /// Update, LateUpdate, OnPause and both save-to-server methods.
    /// </summary>
    private bool _bInit = false;
    /// <summary>
    /// Set by Login when it reaches its end; CheckLoadComplete polls it before going on with game
    /// setup.
    /// </summary>
    private bool _loginComplete = false;

    /// <summary>
    /// Time.deltaTime of the current frame, written in Update before the scene and units are run
    /// with it.
    /// </summary>
    public float levelDt = 0;
    /// <summary>
    /// Elapsed level time in hundredths of a second, kept as an integer. levelTime converts it to
    /// seconds.
    /// </summary>
    private int _levelTime = 0;
    /// <summary>
    /// Static, so it survives scene reloads. Login sets it false after a successful token login,
    /// and OnBackHome sets it to its argument, so only a relogin repeats the full login.
    /// </summary>
    public static bool bNeedLogin = true;

    /// <summary>
    /// When true, Update returns after the role, tile-map and network sections are skipped, so no
    /// scene, unit or controller update runs.
    /// </summary>
    public bool StopAiUpdate { get; set; }

    /// <summary>
    /// If another Level already holds the singleton, this duplicate destroys its own GameObject and
    /// never runs Init. The check reads the field directly rather than through Instance, so no
    /// scene search happens here.
    /// </summary>
    public void Awake()
    {
        Application.targetFrameRate = 30;

        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            Init();
        }
    }

    /// <summary>
    /// Clears the singleton so the next scene's Level can register in Awake.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
        _instance = null;
    }

    /// <summary>
    /// Loads the settings record from RMS on first use. The `as` cast means a record of another
    /// type leaves the field null, and the load is then retried on the next access.
    /// </summary>
    public static SettingData SettingData
    {
        get
        {
            if (_settingData == null)
            {
                _settingData = RMS.Instance.LoadRecord(RecordDataType.Setting) as SettingData;
            }

            return _settingData;
        }
    }

    public static MailAndEventData MailEventData
    {
        get
        {
            if (_mailAndEventData == null)
            {
                _mailAndEventData = RMS.Instance.LoadRecord(RecordDataType.MailEvent) as MailAndEventData;
            }

            return _mailAndEventData;
        }
    }

    /// <summary>
    /// StartCoroutine runs CheckLoadComplete synchronously up to its first yield, so its opening
    /// steps, such as resetting Unit.curId and registering a new account, happen before the rest of
    /// Init. The manager Init calls below run before any later step of that coroutine.
    /// </summary>
    void Init()
    {
        Time.timeScale = 1.0f;

        _bInit = false;
        _levelTime = 0;
        levelDt = 0;

        UICamera.EnableUICamera(true);

        AudioManager.Instance.ClearClip();

        RMS.Instance.LoadRecord(RecordDataType.MapLocalData);


        StartCoroutine(CheckLoadComplete());

        if (gameScene.GameMode != SceneBase.GameModeType.Editor)
        {
            NetMessageCenter netCenter = NetMessageCenter.Instance;
            if (!netCenter.IsOK())
            {
                DebugLog.LogWarning("network is not ok");
            }

            // The existing note says entering a game scene resets the network state so a stale
            // state does not bring up the connection-error view.
            PlayerNetStateManager.getInstance().ResetNetState();//进入游戏场景时重置下网络,否则断开网络后,net状态为None.导致错误连接界面出现
        }

        // The environment sound switch follows the music setting, not a separate one.
        AudioManager.Instance.SetMusicOn(SettingData.MusicOn);
        AudioManager.Instance.SetEnvmOn(SettingData.MusicOn);
        AudioManager.Instance.SetSfxOn(SettingData.SfxOn);


        // Writes the settings back at once, which also stores a record that was just created by
        // the lazy load.
        SettingData.SaveRecord();

        GameServerNoticeManager.Instance.Init();
        NoticeDataManager.Instance.RefreshNoticeButton(true);
        IAPChecker.Instance.Init();
        RankManager.Instance.Init();

        QuestManager.Instance.Init();
        GameBuffManager.Instance.Init();
        ConfigManager.Instance.CheckTimeScene();
        VipManager.Instance.Init();
        PlayerStatusManager.Instance.RegisterListener();

        SpecialActivity.Instance.Init();
        TitleManager.Instance.Init();

        // Channels are truncated, not rounded: a value of 0.5 becomes 127.
        r = (int)(ConfigManager.Instance.NowSceneColor.r * 255f);
        g = (int)(ConfigManager.Instance.NowSceneColor.g * 255f);
        b = (int)(ConfigManager.Instance.NowSceneColor.b * 255f);
    }

    public void ShowMenuBuild(BuildingBase building)
    {
        if (menuBuild)
        {
            menuBuild.SetBuilding(building, true);
        }
    }

    public void HideMenuBuild()
    {
        if (menuBuild)
        {
            menuBuild.DeActive();
        }
    }

    /// <summary>
    /// Returns quietly when no game UI root is set. Otherwise it copies the root's world position
    /// and local scale onto the element before parenting it under the root.
    /// </summary>
    public void AttachGameUI(Transform ui)
    {
        if (gameUIRoot == null)
        {
            return;
        }

        ui.position = gameUIRoot.transform.position;
        ui.localScale = gameUIRoot.transform.localScale;
        ui.parent = gameUIRoot.transform;
    }

    #region Role相关接口
    public Role PlayerRole
    {
        get
        {
            return _playerRole;
        }
        set
        {
            _playerRole = value;
        }
    }

    public Role DefendRole { get; set; }

    public Role AttackRole { get; set; }

    /// <summary>
    /// Maps one side of a battle to the other. A role that is neither AttackRole nor DefendRole,
    /// including a null role when both are set, gets null. If one role were stored as both, the
    /// attack branch wins and returns DefendRole.
    /// </summary>
    public Role GetTargetRole(Role role)
    {
        if (role == AttackRole)
        {
            return DefendRole;
        }
        else if (role == DefendRole)
        {
            return AttackRole;
        }

        return null;
    }
    #endregion

    public TileMap ProtectRangeTileMap
    {
        get
        {
            return _protectRangeTileMap;
        }
    }

    //同步2服务器
    public void LevelSave2Server()
    {
        if (_bInit)
        {
            gameScene.SaveRecord(false);
            AchievementManager.Instance.Save2Server();
            QuestManager.Instance.SyncCommonQuestData();
            QuestManager.Instance.SyncActivityQuestData();
        }
    }

    /// <summary>
    /// Same guard as LevelSave2Server, but only the scene record is saved.
    /// </summary>
    public void GameDataSave2Server()
    {
        if (_bInit)
        {
            gameScene.SaveRecord(false);
        }
    }

    /// <summary>
    /// Tears the scene down over several frames. Touch is turned off and views and managers are
    /// cleaned first. The save runs before _bInit is cleared, because LevelSave2Server skips its
    /// work once _bInit is false. A restart (relogin) skips that save and resets SpecialActivity
    /// instead.
    /// </summary>
    IEnumerator UnLoad(bool IsRestartLevel)
    {
        if (gameScene.sceneMap != null)
        {
            gameScene.sceneMap.screenDrag.EnableTouch(false);
        }
        MsgTools.Instance.StopWaite();

        UIManager.Instance.CleanViews();

        EquipmentDropRule2nd.Instance.Clean();

        NoticeDataManager.Instance.Clear();

        PlatformManager.Instance.GetCurrentPlatform().Clean();

        LoginHelper.Instance.Clean();

        Time.timeScale = 1f;

        MsgCenter.GUICenter.SendMsg(new MsgBuilding(MsgBuildingDefine.Dismantle));

        ObjectPoolManager.Instance.Clear();
        VillagerManager.Instance.Clean();
        WorkerManage.Instance.Clean();

        if (!IsRestartLevel)
        {
            LevelSave2Server();
        }
        else
        {
            SpecialActivity.Instance.Reset();
        }

        // From here on Update and LateUpdate stop their game work, so nothing touches the units
        // and roles being cleaned below.
        _bInit = false;
        
        //等待其他从work thread中到来的消息处理完毕
        NetMessageCenter.Instance.Flush();
        LoadManager.Instance.PlayLoadingAnim();
        // The loop polls every 10 ms for outstanding server replies. It stops early if the
        // connection drops, so a dead network cannot hold the unload forever.
        while(NetMessageCenter.Instance.IsOK() && !NetMessageCenter.Instance.IsAllMsgReceived())
        {
            yield return new WaitForSeconds(0.01f);
        }

        // The unit manager is stopped and cleared before the roles and scene, which the units may
        // still refer to.
        unitManager.EndWork();
        unitManager.Clear();
        EventButtonManage.Instance.ClearList();
        MsgCenter.GUICenter.ClearListener();
        
        UICamera.EnableUICamera(false);
        
        FxPool.Instance.ClearPool();

        // The kept player role's data is cleaned but the object is kept; only DelGotoBackHomeLevel
        // on a relogin discards it.
        if (_playerRoleCopy != null)
        {
            _playerRoleCopy.Clean();
        }

        if (DefendRole != null)
        {
            DefendRole.Clean();
        }

        if (AttackRole != null)
        {
            AttackRole.Clean();
        }
        
        //先清理数据
        gameScene.Clean();
        if (_protectRangeTileMap != null)
        {
            _protectRangeTileMap.ClearTiles();
        }

        Navigation.Agent.NavAgent.Clean();
        controllerManager.ClearProcessRequest();
        Unit.ClearAttackTargetCatches(true);

        // MsgCenter.ClearAllListener also removes the debug listeners. This is why InitPlayer
        // calls InitDebugCheat again on every scene load.
        MsgCenter.ClearAllListener();

        MessageBoxManager.Instance.Reset();

        // The object is destroyed through Instance before the field is cleared, because Instance
        // would search the scene again once the field is null.
        Destroy(Level.Instance.gameObject);
        _instance = null;

        // The transition runs after all cleanup so the next scene starts from cleared managers.
        // The field is reset so the same transition cannot fire twice.
        if (_delGotoLevel != null)
        {
            _delGotoLevel();
            _delGotoLevel = null;
        }


        LoadManager.Instance.StopLoadingAnim();
        
        // StopAllCoroutines also stops CheckLoadComplete or CheckMessageCanBeShown if they are
        // still waiting.
        StopAllCoroutines();
    }

    /// <summary>
    /// True while an On* transition has been requested and UnLoad has not yet run its delegate.
    /// </summary>
    public bool IsGotoLevel()
    {
        return _delGotoLevel != null;
    }

    //加载是否完成
    bool LoadComplete()
    {
        bool bRet = false;

        if (interfaceView == null)
        {
            bRet = true;
        }
        else
        {
            bRet = UIManager.Instance.GetViewByType(interfaceView.GetType()) != null;
        }

        return bRet;
    }

    /// <summary>
    /// Static, so one Role object is shared across scene loads. RegisterListener runs only when the
    /// object is first created, and DelGotoBackHomeLevel sets it back to null on a relogin.
    /// </summary>
    private static Role _playerRoleCopy;
    void InitPlayer()
    {
		if(_playerRoleCopy == null)
		{
			_playerRoleCopy = new Role();
			_playerRoleCopy.RegisterListener();
		}
		// Every scene's UnLoad clears the debug centre's listeners (MsgCenter.ClearAllListener), so the kept role
		// listens again in each new scene.
		_playerRoleCopy.InitDebugCheat();
        
        // Each scene's player role is the same shared object, so state kept in the role carries
        // between scenes.
        _playerRole = _playerRoleCopy;
    }

    
    /// <summary>
    /// Needs _playerRole already set by InitPlayer, which Login or the editor branch of
    /// CheckLoadComplete calls first. In city mode, donated soldiers are rebuilt from the
    /// allianceTroop list of the current map data after the old ones are cleared, so reloads do not
    /// add them twice.
    /// </summary>
    void InitGame()
    {
        if (gameScene.GameMode == SceneBase.GameModeType.City)
        {
            _playerRole.ClanManager.CleanDonatedSoldiers();

            foreach (AllianceTroopMacro unit in RecordManager.Instance().CurrentMapData.allianceTroop)
            {
                _playerRole.ClanManager.AddSoldierByMail(unit);
            }
        }

        _playerRole.RegisterListener();

        LevelStageConfig.InitFromTable();
        Store.Instance.Init();

        EventManage.Instance.Init();
        EquipmentDropRule2nd.Instance.Init();

        QuestManager.Instance.RegisterMsg();
    }


    /// <summary>
    /// Sequences the whole scene start and each wait polls every 10 ms. The steps are: account id,
    /// UI view, login or character data, role and game setup, scene load, scene init, effects,
    /// audio, view, loading screens, and finally unit work with _bInit set. An early yield break
    /// leaves _bInit false, so the scene stays inert.
    /// </summary>
    IEnumerator CheckLoadComplete()
    {
        // Unit ids start at 0 while the scene's own units are created and jump to 1000 just before
        // unit work starts at the end.
        Unit.curId = 0;
        bool _hasLocalRecord = false;
               
        if (gameScene.GameMode == SceneBase.GameModeType.City)
        {
            //有记录读记录文件
            _hasLocalRecord = LoginHelper.Instance.HasLocalRecord();
            if (gameScene.GameMode != SceneBase.GameModeType.Editor && !LoginHelper.Instance.HasLocalRecord())
            {
                //机器人在开始没有PGID时，才去获取pgid,防止线程问题
                LoginHelper.Instance.RegisterNewPlatformAccount();
                // Waits until account registration has produced a positive player id. Login later
                // sends that id, so logging in before this would send a missing id.
                while(LocalDataMap.recordAccount.Pgid <= 0)
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }
        
        
        while (!LoadComplete())
        {
            yield return new WaitForSeconds(0.01f);
        }

        if (rangeViewer == null)
        {
            // Creates a RangeViewer from a resource prefab when the scene does not assign one. It
            // starts hidden and is placed 25 units along the main camera's forward direction.
            GameObject rangeViewerPfb = Resources.Load("plat/tkData/Sprite/RangerViewer") as GameObject;
            rangeViewerPfb = Instantiate(rangeViewerPfb) as GameObject;
            rangeViewer = rangeViewerPfb.GetComponent<RangeViewer>();
            rangeViewer.Hide();
            rangeViewer.transform.position = Camera.mainCamera.transform.forward * 25;
        }
        
        // Reuses a CameraShake already on the main camera, and adds one only if none exists.
        if (this.CameraShake == null)
        {
            this.CameraShake = Camera.mainCamera.GetComponent<CameraShake>();
            if (this.CameraShake == null)
            {
                this.CameraShake = Camera.mainCamera.gameObject.AddComponent<CameraShake>();
            }
        }

        UtilityEx.StartCount();
        if (gameScene.GameMode == SceneBase.GameModeType.Editor)
        {
            PlayerNetStateManager.SetNetStateCheckEnable(false);
        }
        else
        {
            PlayerNetStateManager.SetNetStateCheckEnable(true);
        }
        // Outside the editor, Login runs as its own coroutine, and its completion is seen only
        // through _loginComplete. If Login ends early on an error, the flag stays false and this
        // loop keeps waiting.
        if (gameScene.GameMode != SceneBase.GameModeType.Editor)
        {
            StartCoroutine(Login());
            yield return new WaitForSeconds(0.01f);
            while(!_loginComplete)
            {
                yield return new WaitForSeconds(0.01f);
            }
        }
        else
        {
            StartCoroutine(CharacterDefineData.Instance.LoadData());
            while (!CharacterDefineData.Instance.IsLoadComplete())
            {
                yield return new WaitForSeconds(0.01f);
            }

            // The editor path loads character data locally and skips the server login but still
            // builds the player role.
            InitPlayer();
        }

        // Ends startup without initialising the game when the connection is down. Update then only
        // runs message boxes and quests.
        if (!NetMessageCenter.Instance.IsOK())
        {
            yield break;
        }

        InitGame();
        Debug.Log("playerId " + MapDataCollection.PlayerId);              
        if (gameScene.GameMode != SceneBase.GameModeType.Editor)
        {
            // Outside the editor, the role's properties and nickname come from the map data
            // received during login. This replaces the random name Login sent.
            _playerRole.FillPropertyByRoleRecord(RecordManager.Instance().CurrentMapData.roleRecord);
            _playerRole.NickName = RecordManager.Instance().CurrentMapData.NickName;
        }

        if (gameScene.GameMode == SceneBase.GameModeType.City
            || gameScene.GameMode == SceneBase.GameModeType.Attack
            || gameScene.GameMode == SceneBase.GameModeType.Event)
        {
            EventManage.Instance.InitiativeEvent();
        }

        StartCoroutine(gameScene.Load());

        while (!gameScene.LoadComplete)
        {
            yield return new WaitForSeconds(0.01f);
        }

        //init map related
        UtilityEx.EndCount("gameScene.Load");

        // The protect-range map is built only after the scene has loaded, and Update ticks it only
        // when it is non-null.
        _protectRangeTileMap = new TileMap();
        _protectRangeTileMap.InitRangeMap();

        UtilityEx.StartCount();
        gameScene.Init();
        UtilityEx.EndCount("gameScene.Init");
        AchievementManager.Instance.ResetTriggerAchievement();

        // The player role is always refreshed. The defender and attacker are refreshed only when
        // they are a different object, so the player's buildings are never refreshed twice.
        _playerRole.RefreshBuilding();

        if (gameScene.GameMode == SceneBase.GameModeType.City)
        {
            _playerRole.GetHeroSummonManager().OnStartWork();
        }

        if (DefendRole != null && DefendRole != _playerRole)
        {
            DefendRole.RefreshBuilding();
        }

        if (AttackRole != null && AttackRole != _playerRole)
        {
            AttackRole.RefreshBuilding();
        }

        // Any scene with a defending role turns on the scene's wall-linked building update.
        if (DefendRole != null)
        {
            gameScene.bUpdateWallLinkedBuilding = true;
        }

        Unit.ClearCatch();

        UtilityEx.StartCount();
        AddPreloadFx();
        UtilityEx.EndCount("AddPreloadFx");

        if (gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            AudioManager.Instance.PlayClip("bg_pre_fight", AudioManager.AudioType.bg, true);
        }
        else
        {
            AudioManager.Instance.PlayClip("bg_main", AudioManager.AudioType.bg, true);
            AudioManager.Instance.PlayClip("sfx_ambient_all", AudioManager.AudioType.envm, true);
        }

        // Reads the mode through Instance. At this point Instance is this object, because Awake
        // only runs Init on the registered instance.
        if (Instance.gameScene.GameMode == SceneBase.GameModeType.City) 
        {
            RecordManager.OnInitGameFinish();
        }

        if (gameScene.sceneMap != null)
        {
            gameScene.sceneMap.screenDrag.EnableTouch(true);
        }

        //goto view
        if (interfaceView != null)
        {
            UIManager.Instance.GotoView(interfaceView, true);
            // An attack interface view also gets its troop list refreshed once it is shown.
            if (interfaceView as AttackViewInterface != null)
            {
                var view = interfaceView as AttackViewInterface;
                view.RefreshData(UnitManager.SelType.Troop, -1, true);
            }
        }

        //show init
        LoadManager.Instance.SetLoadingProcess(1);
        if (gameScene.sceneMap != null)
        {
            gameScene.sceneMap.screenDrag.PlayGotoNormalCameraAnim();
        }

        
        yield return new WaitForSeconds(0.1f);

        MsgCenter.GUICenter.SendMsg(new MsgUI(MsgUIDefine.onChangePlayerInfo));
        LoadManager.Instance.StartLoading();
        // The loading screen stays up for one second after StartLoading before EndLoading hides
        // it.
        yield return new WaitForSeconds(1f);
        LoadManager.Instance.EndLoading();
        // The second test only repeats what the first already settles, so the login view and popup
        // checks run in city mode.
        if (Instance.gameScene.GameMode == SceneBase.GameModeType.City && gameScene.GameMode != SceneBase.GameModeType.Editor)
        {
            LoginManager.Instance.ShowLoginView(_hasLocalRecord);
            (gameScene as SceneBuilding).StartCheckPopupViews();
        }

        // Unit work starts and _bInit is set last, so the per-frame updates never see a partly
        // initialised scene.
        Unit.curId = 1000;
        unitManager.StartWork();
        _bInit = true;
    }

    #region 断开连接重新登录流程

    /// <summary>
    /// Used as the button callback of the connection-lost boxes; the button index is ignored and
    /// the game always goes home with a relogin.
    /// </summary>
    public static void ShutDownCallBack(int num)
    {
        OnBackHome(true);
    }

    /// <summary>
    /// With bNeedLogin set, it picks a server (from the list when configured), loads character
    /// data, builds the role, sends a token login and waits for the replies. Otherwise it only
    /// rebuilds the role and, in city mode, requests all player data again. Setting _loginComplete
    /// at the end is what releases CheckLoadComplete.
    /// </summary>
    IEnumerator Login()
    {
        _loginComplete = false;
        // The account id is read before anything else so the login message uses the value fixed by
        // CheckLoadComplete's wait.
        long pgid = LocalDataMap.recordAccount.Pgid;
        Debug.Log("pgID " + pgid);
        PlayerNetStateManager.getInstance().ResetNetState();
        if (bNeedLogin)
        {
            if (ConfigManager.Instance.bUseServerList)
            {
                UtilityEx.StartCount();
                ServerUrlHelp.Instance.LoadBackUpUrl();
                ServerUrlHelp.Instance.RequestNewUrlList(this);
                while (!ServerUrlHelp.Instance.IsRequestComplete())
                {
                    yield return new WaitForSeconds(0.01f);
                }
                UtilityEx.EndCount("Load ServerUrlHelp");
                // A 404 from the server-list request shows the wrong-version box. Any other error
                // shows the connection-lost box, and both stop startup.
                if (ServerUrlHelp.Instance.GetLastError() != ServerUrlHelp.EnumResultError.OK)
                {
                    if (ServerUrlHelp.Instance.GetLastError() == ServerUrlHelp.EnumResultError.NOTFIND_404)
                    {
                        MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_WRONG_VERSION_TITLE"), Localization.instance.Get("HINT_SERVER_WRONG_VERSION_CONTENT"), "OK", "", PlayerNetStateManager.getInstance().JumpToNewVersionDownloadPage, 1, MessageBoxManager.MessageBoxType.OkCancel);
                    }
                    else
                    {
                        MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_TITLE"), Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT"), "OK", "", ShutDownCallBack, 1, MessageBoxManager.MessageBoxType.OkCancel);
                    }
                    StopCoroutine("CheckLoadComplete");
                    yield break;
                }
                if (!ServerUrlHelp.Instance.IsCurrentServerAlive())
                {
                    MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_WRONG_VERSION_TITLE"), Localization.instance.Get("HINT_SERVER_WRONG_VERSION_CONTENT"), "OK", "", PlayerNetStateManager.getInstance().JumpToNewVersionDownloadPage, 1, MessageBoxManager.MessageBoxType.OkCancel);
                    StopCoroutine("CheckLoadComplete");
                    yield break;
                }

                bool bLoadSucess = false;
                // Tries each server in turn by loading character data from it. It moves to the
                // next URL on failure and gives up when MoveToNextServerUrl reports none are left.
                // For example, with three URLs and only the third working, the data is loaded
                // three times.
                while (true)
                {
                    Debug.LogWarning("try to connect sever: " + ServerUrlHelp.Instance.lastLoginServerUrl.url + ":" + ServerUrlHelp.Instance.lastLoginServerUrl.port);
                    StartCoroutine(CharacterDefineData.Instance.LoadData(this));
                    while (!CharacterDefineData.Instance.IsLoadComplete())
                    {
                        yield return new WaitForSeconds(0.01f);
                    }
                    if (CharacterDefineData.Instance.IsLoadSucess())
                    {
                        bLoadSucess = true;
                        break;
                    }
                    else
                    {
                        if (!ServerUrlHelp.Instance.MoveToNextServerUrl())
                        {
                            break;
                        }
                    }
                }

                if (!bLoadSucess)
                {
                    MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_TITLE"), Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT"), "OK", "", ShutDownCallBack, 1, MessageBoxManager.MessageBoxType.OkCancel);
                    StopCoroutine("CheckLoadComplete");
                    yield break;
                }
                else
                {
                    // The first server that loaded successfully becomes the selected server
                    // address and port.
                    ConfigManager.Instance.SelServerIp = ServerUrlHelp.Instance.GetCurrentUrlIp();
                    ConfigManager.Instance.SelServerPort = ServerUrlHelp.Instance.GetCurrentUrlPort();
                }
            }
            else
            {
                StartCoroutine(CharacterDefineData.Instance.LoadData());

                while (!CharacterDefineData.Instance.IsLoadComplete())
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
            
            InitPlayer();

            // Cleared before the message is sent, so later scene loads take the short path even if
            // this login fails, until OnBackHome(true) sets it again.
            bNeedLogin = false;
            RecordManager.Instance().CurrentMapData.Clear();
            CgLoginByToken login = MessageFactory.NewMessage(MessageDefine.MessageType.LOGIN_BY_TOKEN) as CgLoginByToken;
            // The id is sent as text, and the name is a random number from 0 to 999999 in text
            // form, which is also stored as the map data's nickname.
            login.PgId = pgid + string.Empty;
            login.Name = UnityEngine.Random.Range(0, 1000000).ToString();
            login.Version = ConfigManager.VersionNumber;
            login.Token = LoginHelper.Instance.DeviceToken;
            login.Platform = (int)PlatformManager.GetPlatformDefinedInServer();

            NetMessageCenter.Instance.SendMessageImmediately(login);
            Debug.Log("Try To Login :" + login.ToString());
            RecordManager.Instance().CurrentMapData.NickName = login.Name;
            //等到服务器返回角色基本信息
            while (NetMessageCenter.Instance.IsOK() && !NetMessageCenter.Instance.IsAllMsgReceived())
            {
                yield return new WaitForSeconds(0.01f);                
            }

            //网络连接出错
            if (!NetMessageCenter.Instance.IsOK())
            {
                DebugLog.Log(" can't login should quit game or notice player here");
                Instance.StopCoroutine("CheckLoadComplete");
                MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_TITLE"), Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT"), "OK", "", ShutDownCallBack, 1, MessageBoxManager.MessageBoxType.OkCancel);
                yield break;
            }

            // If the player is being attacked, login stops here without setting _loginComplete, so
            // CheckLoadComplete goes no further.
            if (PlayerNetStateManager.getInstance().IsBeAttacking())
            {
                yield break;
            }

            if (!PlayerNetStateManager.getInstance().IsLoginInSuccess)
            {
                Instance.StopCoroutine("CheckLoadComplete");
                yield break;
            }

            NetMessageCenter.Instance.Flush();     
            
            LoadManager.Instance.SetLoadingProcess(0.2f);
            IAPChecker.Instance.Reset();
        }
        else
        {
            InitPlayer();
            if (gameScene.GameMode == SceneBase.GameModeType.City)
            {
                RecordManager.Instance().CurrentMapData.Clear();
                DebugLog.Log("Get data from server");
                // The request is sent after the map data is cleared and marked as not prepared, so
                // the data the server sends back fills an empty record.
                CgRequestAllInfo msgaa = MessageFactory.NewMessage(MessageDefine.MessageType.REQUEST_ALL_INFO) as CgRequestAllInfo;
                msgaa.PlayerId = MapDataCollection.PlayerId;
                NetMessageCenter.Instance.SendMessageImmediately(msgaa);
                RecordManager.Instance().SetDataNotPrepare();
                if (!NetMessageCenter.Instance.IsOK())
                {
                    DebugLog.LogError("should quit game or notice player here");
                    Instance.StopCoroutine("CheckLoadComplete");
                    MessageBoxManager.Instance.OpenMessageBoxOkCancel(Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_TITLE"), Localization.instance.Get("HINT_SERVER_CONNECTION_LOST_CONTENT"), "OK", "", ShutDownCallBack, 1, MessageBoxManager.MessageBoxType.OkCancel);
                    yield break;
                }
                while (NetMessageCenter.Instance.IsOK() && !NetMessageCenter.Instance.IsAllMsgReceived())
                {
                    yield return new WaitForSeconds(0.01f);
                }
            }
        }

        // A server-requested event level ends this path and switches to the event scene instead of
        // finishing the main scene.
        if (gameScene.GameMode == SceneBase.GameModeType.City && EventManage.Instance.GetStartEventLevel)
        {
            //如果登陆后收到等服务端发来的进入事件关卡的提示，跳过后面所有的逻辑，
            //直接进入事件关卡，让事件流程控制后续的逻辑
            //否则主界面的逻辑会被这条线程执行，造成内存不足白屏
            
            Instance.StopCoroutine("CheckLoadComplete");

            OnEvent();
            yield break;
        }


        _loginComplete = true;
        StartCheckNoticeAndShow(true);
    }
    #endregion


    /// <summary>
    /// Does nothing without a scene map or in the editor. The city branch places scene and cloud
    /// effects; the attack branch preloads pooled effects sized from the defender's building counts
    /// and the attacker's hero and soldiers.
    /// </summary>
    public void AddPreloadFx()
    {
        if (gameScene.sceneMap == null || gameScene.GameMode == SceneBase.GameModeType.Editor)
        {
            return; 
        }

        AudioManager.Instance.ResetSoundCount();

        // Tints the scene plane with the current scene colour before any effect is placed.
        gameScene.sceneMap.ScenePlane.renderer.material.SetColor("_Color", ConfigManager.Instance.NowSceneColor);
        FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Collect_gold, 2);
        FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Collect_mana, 2);

        if (!EventManage.Instance.GetEventRun)
        {
            PlayCloudAnimation();     
        }

        if (gameScene.GameMode == SceneBase.GameModeType.City)
        {
            //封城动画
            FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.dust, 1);

            GameObject fxo;
            // Picks the scene effect prefab by quality setting: the full prefab for High, the low
            // prefab otherwise.
            if (ConfigManager.Instance.QualitySetting == ConfigManager.QualityLevel.High)
            {
                fxo = Resources.Load("Building/Fx/sceneFX") as GameObject;
            }
            else
            {
                fxo = Resources.Load("Building/Fx/sceneFX_low") as GameObject;
            }
            if (fxo != null)
            {
                fxo = Instantiate(fxo) as GameObject;
            }
            fxo.transform.position = new Vector3(0, 0, 0);

            // The cloud prefab name ends with the current scene time. The instance is set 2300
            // units behind the origin along the camera's forward direction, and its first particle
            // renderer becomes the pool's cloud.
            fxo = Resources.Load("Building/Fx/cloud_" + ConfigManager.Instance.nowSceneTime) as GameObject;
            if (fxo != null)
            {
                fxo = Instantiate(fxo) as GameObject;
            }
            fxo.transform.position = new Vector3(0, 0, 0) - Camera.mainCamera.transform.forward * 2300;

            ParticleSystem particleSys = fxo.GetComponentInChildren<ParticleSystem>();
            FxPool.Instance.Cloud = particleSys.renderer;
        }

        if (gameScene.GameMode == SceneBase.GameModeType.Attack)
        {
            FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.LastHit, 1);
            // Each building type id gets its effect preloaded only when the defender owns at least
            // one building of that type. The tower types preload as many copies as there are
            // towers.
            if (DefendRole.GetBuildingNumber(19) > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.destroyed_trap, 2);
            }
            if (DefendRole.GetBuildingNumber(20) > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.destroyed_heavytrap, 1);
            }
            if (DefendRole.GetBuildingNumber(11) > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.destroyed_wall, 3);
            }
            int num;
            num = DefendRole.GetBuildingNumber(15);
            if (num > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.canon_start, num);
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.cannonBullet_hit, num);
            }
            
            num = DefendRole.GetBuildingNumber(12);
            if (num > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.arrow_start, num);
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.arrowBullet_hit, num);
            }
            num = DefendRole.GetBuildingNumber(13);
            if (num > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.bowBullet_hit, num);
            }
            num = DefendRole.GetBuildingNumber(14);
            if (num > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.aABullet_hit, num);
            }
            num = DefendRole.GetBuildingNumber(18);
            if (num > 0)
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.frostBullet_hit, num);
            }

            FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.hit, 5);
            FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Target, 2);
            FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.destroyed, 5);

            if (AttackRole.Troops.GetHeroInfo() != null)
            {
                // The hero type number picks which skill effects to preload. Other values preload
                // no hero effects.
                int nheroType = AttackRole.Troops.GetHeroInfo().HeroName;
                if (nheroType == 3)
                {
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.mage_hit, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Blizzard, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Blizzard_ground, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Blizzard_start, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Frost_start, 1);
                }
                else if (nheroType == 4)
                {
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.ninjia_hit, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Wrap_end, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Wrap_start, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Refraction_end, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Refraction_start, 1, true);
                }
                else if (nheroType == 2)
                {
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.prist_hit, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Teleport_start, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Gaurdian_end, 1, true);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Gaurdian_start, 1);
                }
                else if (nheroType == 1)
                {
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.swordman_hit, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Energywave, 1);
                    FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.Command_start, 1);
                }
            }

            if (AttackRole.Troops.HasSoldier(5))
            {
                // One bomb effect per two soldiers plus one, capped at 5: for 7 soldiers, 7/2 + 1
                // = 4.
                int num1 = AttackRole.Troops.GetSoldierNum(5) / 2 + 1;
                if (num1 > 5)
                {
                    num1 = 5;
                }
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.bomb_boom, num1);
            }
            if (AttackRole.Troops.HasSoldier(1) || AttackRole.Troops.HasSoldier(2) || AttackRole.Troops.HasSoldier(3))
            {
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.soldier_death, 5);
            }

            FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.dropSoldier, 3);

            if (AttackRole.Troops.HasSoldier(6) || AttackRole.Troops.HasSoldier(7))
            {
                // If both soldier types are present, the count of type 6 is used.
                int nNum2 = AttackRole.Troops.HasSoldier(6) ? 6 : 7;

                // Both halves use integer division: for 7 soldiers, 3 + 3 + 1 = 7, capped to 5.
                int num2 = AttackRole.Troops.GetSoldierNum(nNum2) / 2 + AttackRole.Troops.GetSoldierNum(nNum2) / 2 + 1;
                if (num2 > 5)
                {
                    num2 = 5;
                }
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.tank_death, num2);
            }
            if (AttackRole.Troops.HasSoldier(4))
            {
                int num3 = AttackRole.Troops.GetSoldierNum(4) / 2 + AttackRole.Troops.GetSoldierNum(4) / 2 + 1;
                if (num3 > 5)
                {
                    num3 = 5;
                }
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.golem_death, num3);
            }
            // Hit effects take the soldier count directly, capped at 5.
            if (AttackRole.Troops.HasSoldier(7))
            {
                int num3 = AttackRole.Troops.GetSoldierNum(7);
                if (num3 > 5)
                {
                    num3 = 5;
                }
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.hit_aircraft, num3);
            }
            if (AttackRole.Troops.HasSoldier(8))
            {
                int num4 = AttackRole.Troops.GetSoldierNum(8);
                if (num4 > 5)
                {
                    num4 = 5;
                }
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.hit_dragon, num4);
            }
            if (AttackRole.Troops.HasSoldier(6))
            {
                int num5 = AttackRole.Troops.GetSoldierNum(6);
                if (num5 > 5)
                {
                    num5 = 5;
                }
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.hit_tank, num5);
                FxPool.Instance.AddPreloadFx(FxPool.PreLoadFxName.tank_start, num5);
            }
        }
    }

    /// <summary>
    /// Instantiates the screen-cloud prefab for the current scene time at the origin and gives it
    /// to FxPool to manage.
    /// </summary>
    public void PlayCloudAnimation()
    {
        GameObject fxo = Resources.Load("Building/Fx/cloud_screen_" + ConfigManager.Instance.nowSceneTime) as GameObject;
        if (fxo != null)
        {
            fxo = Instantiate(fxo) as GameObject;
        }
        fxo.transform.position = new Vector3(0, 0, 0);

        FxPool.Instance.AddFx(fxo);  
    }

    /// <summary>
    /// The coroutine is started by name so that the matching StopCoroutine call with the same name
    /// can stop it.
    /// </summary>
    public void StartCheckNoticeAndShow(bool start)
    {
        if (start)
        {
            StartCoroutine("CheckMessageCanBeShown");  
        }
        else
        {
            StopCoroutine("CheckMessageCanBeShown");  
        }
    }

    /// <summary>
    /// Checks once a second until the scene is in city mode and no loading screen is up, then shows
    /// all queued server notices once and ends.
    /// </summary>
    IEnumerator CheckMessageCanBeShown()
    {
        while (Instance.gameScene.GameMode != SceneBase.GameModeType.City || LoadManager.Instance.IsLoadingScreenShown())
        {
            yield return new WaitForSeconds(1f);
        }

        GameServerNoticeManager.Instance.ShowAllQueueNotify();
    }

    private void Update()
    {
        // The fake-robot key runs the quit handler directly, which saves and queues a quit
        // message. It then registers a fresh account and shows the loading animation.
        if (ConfigManager.EnableFakeRobot && Input.GetKeyUp(KeyCode.F12))
        {
            Instance.OnApplicationQuit();
            LoginHelper.IsFakeBuilding = true;
            LoginHelper.Instance.RegisterNewPlatformAccount();
            LoadManager.Instance.PlayLoadingAnim();
        }

        if (!Application.isLoadingLevel 
            && Application.platform == RuntimePlatform.Android
            && Input.GetKeyDown(KeyCode.Escape))
        {
            // Quit game dialog showup.
            MessageBoxManager.Instance.OpenMessageBoxOkCancel(string.Empty, Localization.instance.Get("QUIT_GAME_CONFIRM"), Localization.instance.Get("REMINDER_OK"), Localization.instance.Get("REMINDER_CANCEL"), OnQuitGameConfirm, 1, MessageBoxManager.MessageBoxType.OkCancel);
        }

        // Message boxes and quests run every frame, even before startup finishes, so dialogs such
        // as the connection-lost box stay responsive.
        MessageBoxManager.Instance.Update();
        QuestManager.Instance.Run();

        if (!_bInit)
        {
            return;
        }

        if (StopAiUpdate)
        {
            return;
        }

        //1.增加操作，包含攻防方的游戏刷新
        //把这里存在发送网络消息的可能的操作完成后，再刷新mapde变更map
        //防止，
        //1.先刷新了mapde生成的cg,
        //2.把上号的cg发送给服务器,
        //3.服务器返回,把其他cg增加给客户端
        //4.把刷新出的变更map包发给服务器
        //造成一次mapde变化，出现在ChangeMap里两次，导致未定义的错误
        if (_playerRole != null)
        {
            _playerRole.Update();
        }

        // Only the opposing side of the player's role is updated here. A role that is neither
        // attacker nor defender has no target.
        Role target = GetTargetRole(_playerRole);
        if (target != null)
        {
            target.Update();
        }

        if (_protectRangeTileMap != null)
        {
            _protectRangeTileMap.Update();
        }

        //检测是否需要刷新和发送map变更message包
        if (gameScene.GameMode != SceneBase.GameModeType.Editor)
        {
            MapChangesetCollection.Instance().Update();
            // A changeset is sent only when the previous refresh-and-add has finished and the send
            // timer is due. It is also skipped while an event runs or the player is inactive.
            if (MapChangesetCollection.Instance().IsRefeshAndAddMessageEnd()
                && MapChangesetCollection.Instance().IsTimeToSend()
                && !EventManage.Instance.GetEventRun && !PlayerNetStateManager.getInstance().IsInactive()
                && gameScene.GameMode != SceneBase.GameModeType.Editor)
            {
                MapChangesetCollection.Instance().OnStartRefeshAndAddMsg();
                LevelSave2Server();
                NetMessageCenter.Instance.Flush();
            }

            PlayerNetStateManager.getInstance().Update();
        }

        // Level time accumulates frame deltas, so it stops while the game is paused or unloading.
        levelDt = Time.deltaTime;
        UpdateLevelTime(levelDt);

        // The scene runs before units, and both run before controller requests and unit-drop
        // events are handled in the same frame.
        gameScene.Run(levelDt);
        unitManager.Update(levelDt);
        controllerManager.ProcessRequest();
        controllerManager.ProcessDropUnitEvent();
        
        EventManage evManager = EventManage.Instance;
        if (gameScene.GameMode != SceneBase.GameModeType.Editor && evManager != null)
        {
            evManager.Update();
        }
    }

    private void OnQuitGameConfirm(int idx)
    {
        // Quit app
        Application.Quit();
    }

    /// <summary>
    /// Converts hundredths of a second to seconds: 250 stored becomes 2.5.
    /// </summary>
    public float levelTime 
    { get {
        return _levelTime * 0.01f;
    } }

    public void UpdateLevelTime(float dt)
    {
        // Each frame adds its delta rounded to hundredths: a 0.033 s frame adds 3, and 0.035 s
        // adds 4.
        _levelTime += (int)Mathf.Round(dt * 100f);
    }

    void LateUpdate()
    {
        if (!_bInit)
        {
            return;
        }

        //先刷新攻防方mapde的motioncmd,剔除移动到别处或删除的cg
        //再刷新玩家mapde的motioncmd
        //线程优先级是做和服务器的交互，所以最好玩家mapde
        //刷新后，再刷新和服务器交互的内容，以免生成条目
        gameScene.MeshUpdate();

        if (FxPool.Instance != null)
            FxPool.Instance.Update();

        if (CameraShakeManager.Instance != null)
            CameraShakeManager.Instance.Update();

        // Runs after FxPool and camera shake have updated, at the end of the frame.
        unitManager.CheckPosOver();
    }

    public bool IsReplay()
    {
        return gameScene is SceneReplay;
    }

    /// <summary>
    /// Only acts once a player id exists. It saves event buildings when an event runs, saves the
    /// level, queues a quit message unless the debug flag is set, and flushes.
    /// </summary>
    void OnApplicationQuit()
    {
        if (MapDataCollection.PlayerId != 0)
        {
            if (EventManage.Instance.GetEventRun)
            {
                EventManage.Instance.SaveBuildingCginfo();
            }

            LevelSave2Server();

            if (!MapDataCollection.debug_will_delete_rms)
            {
                CgPlayerQuit login = new CgPlayerQuit(MapDataCollection.PlayerId);
                NetMessageCenter.Instance.AddMessage(login);
            }

            NetMessageCenter.Instance.Flush();
        }
    }


    void OnApplicationPause(bool pause)
    {
        OnPause(pause);
    }
    
    /// <summary>
    /// Ignored until startup has finished and in replay or edit scenes. Pausing records both pause
    /// times, saves, and schedules the camp-full notice in a building scene. Resuming outside
    /// events may force a relogin, or advances a running PvP attack by the seconds spent away.
    /// </summary>
    void OnPause(bool pause)
    {
        UnityEngine.Debug.Log("OnApplicationPause:" + pause);
        // The same early return also skips the platform's OnPause at the end.
        if (!_bInit || gameScene is SceneReplay || gameScene is SceneEdit)
        {
            return;
        }

        if (pause)
        {
            _lastPauseTime = TimerManager.GetMillisecondFromNow();
            _pauseTime = TimerManager.GetSecondFromTodayDateTime();
            if (MapDataCollection.PlayerId != 0)
            {
                if (EventManage.Instance.GetEventRun)
                {
                    EventManage.Instance.SaveBuildingCginfo();
                }

                LevelSave2Server();
                NetMessageCenter.Instance.Flush();
            }

            // The camp-full notice is computed before all notifications are committed, so it goes
            // out with the rest.
            if (gameScene is SceneBuilding)
            {
                CheckCampFullForNotify();
                NotificationManager.Instance.CommitAllNotification();
            }
        }
        else if (!EventManage.Instance.GetEventRun)
        {
            //如果当前正在等待购买结果返回，那么不应该重新登陆游戏
            if (Store.IsWaitingBuyResultFromApple)
            {
            }
            else if (MapDataCollection.PlayerId != 0)
            {
                //其他PVP
                if (!(gameScene is SceneAttack && LevelStageConfig.Pvp == true))
                {
                    //切后台超时后重登，以免数据版本差异
                    if (CheckAndReloadFromPauseTimeOut())
                    {
                        return;
                    }
                }
            }

            // For a started PvP attack, units are advanced by the seconds since the pause. For
            // example, a pause at 3600 s and a resume at 3630 s advance them by 30 s. If no pause
            // was recorded, the method returns without the platform call.
            if (LevelStageConfig.Pvp == true && gameScene is SceneAttack && unitManager.IsStart())
            {
                PlayerNetStateManager.RecordTime();
                if (_pauseTime <= 0)
                {
                    return;
                }

                long now = TimerManager.GetSecondFromTodayDateTime();
                StartCoroutine(unitManager.UpdateTime(now - _pauseTime, gameScene as SceneAttack));
            }
        }

        if (PlatformManager.CurrentPlatform != PlatformImplementation.office)
        {
            PlatformManager.Instance.OnPause(pause);
        }
    }

    /// <summary>
    /// Forces a relogin when the last pause ended more than 60 s ago, or 120 s when isIap is true,
    /// or when the net state is inactive. With a 90 s pause a normal resume reloads and returns
    /// true, while an in-app-purchase check continues.
    /// </summary>
    public bool CheckAndReloadFromPauseTimeOut(bool isIap = false)
    {
        long timeout = isIap ? 120000 : 60000;

        if ((_lastPauseTime > 0 && TimerManager.GetMillisecondFromNow() - _lastPauseTime > timeout)
            || PlayerNetStateManager.IsInactiveState())
        {
            ReloadFromPauseTimeOut();
            return true;
        }
        //其他状态继续进行切磋
        return false;
    }

    /// <summary>
    /// Saves the event's building data and resets the net state and pending message-box events
    /// before going home with a full relogin.
    /// </summary>
    public void ReloadFromPauseTimeOut()
    {
        EventManage.Instance.SaveBuildingCginfo();
        PlayerNetStateManager.ResetNetStateManager();
        MessageBoxManager.Instance.ClearEvent();       
        OnBackHome(true);
    }

    /// <summary>
    /// Simulates barracks production to find when the army camp will be full and schedules a
    /// notification for that time. It returns early without a role, without barracks, with no free
    /// space, or when no barracks is producing.
    /// </summary>
    public void CheckCampFullForNotify()
    {
        //存在本地记录数据时才检查
        if (PlayerRole == null)
        {
            return;
        }

        //查看队列上限
        List<BuildingBase> barracks = new List<BuildingBase>();
        PlayerRole.GetAllBuildingByType((int)AutoGenerate.Type.BuildingType.Barracks, barracks, false);
        if (barracks.Count == 0)
        {
            return;
        }

        //剩余容量
        int freeSpace = PlayerRole.CampManager.GetLeftHouseSpace();
        if (freeSpace <= 0)
        {
            return;
        }

        bool isProducingForClampCheck = false;
        foreach (BuildingBarracks barrack in barracks)
        {
            // Each barracks resets its simulation state first, so later SimToTime calls start from
            // the current queue.
            barrack.ResetForCheckClampFull();    
            if (barrack.IsProducingForClampCheck)
            {
                isProducingForClampCheck = true;   
            }
        }

        if (!isProducingForClampCheck)
        {
            return;
        }

        int time = 0;
        // Each round takes the barracks whose next unit finishes soonest, adds that wait to the
        // total and subtracts its housing from free space. If space remains, all barracks advance
        // by that wait and the round repeats. For example, with 10 free, a 20 s unit of 6 and then
        // a 10 s unit of 5, time goes to 20 with 4 left and then to 30 with −1, giving a notice at
        // 30 s.
        while(isProducingForClampCheck)
        {
            int waitTime = 0;
            int housageOfSoldier = 0;
            int minHousageOfSoldier = 0;
            int minWaitTime = Int32.MaxValue;
            BuildingBarracks barrackForSim = null;
            foreach (BuildingBarracks barrack in barracks)
            {
                if (barrack.IsProducingForClampCheck)
                {
                    barrack.GetNextStepInfoForCheckClampFull(out waitTime, out housageOfSoldier);
                    if (waitTime < minWaitTime)
                    {
                        barrackForSim = barrack;
                        minWaitTime = waitTime;
                        minHousageOfSoldier = housageOfSoldier;
                    }
                }
            }


            if (barrackForSim != null && minWaitTime != Int32.MaxValue)
            {
                time += minWaitTime;

                freeSpace -= minHousageOfSoldier;
                if (freeSpace > 0)
                {
                    isProducingForClampCheck = false;
                    foreach (BuildingBarracks barrack in barracks)
                    {
                        barrack.SimToTime(minWaitTime);
                        if (barrack.IsProducingForClampCheck)
                        {
                            isProducingForClampCheck = true;
                        }
                    }
                }
                else
                {
                    // Space is used up, so the time reached so far is the moment the camp fills.
                    isProducingForClampCheck = false;
                }
            }
            else 
            {
                isProducingForClampCheck = false;
            }
        }

        // If production runs out before the camp fills, the notice uses the time at which the last
        // simulated unit finishes.
        NotificationManager.Instance.SetOrUpdateNotifySameType(LeNotification.NotifyType.CampFull, time, Localization.instance.Get("NOFITY_ARMYREADY"));
    }

    /// <summary>
    /// Records the pause times and saves like a pause, then always queues the quit message before
    /// quitting the application.
    /// </summary>
    public void SaveGameAndQuit()
    {
        _lastPauseTime = TimerManager.GetMillisecondFromNow();
        _pauseTime = TimerManager.GetSecondFromTodayDateTime();
        if (MapDataCollection.PlayerId != 0)
        {
            if (EventManage.Instance.GetEventRun)
            {
                EventManage.Instance.SaveBuildingCginfo();
            }

            LevelSave2Server();

            CgPlayerQuit login = new CgPlayerQuit(MapDataCollection.PlayerId);
            NetMessageCenter.Instance.AddMessage(login);
            NetMessageCenter.Instance.Flush();
        }

        Application.Quit();
    }

    //工具函数
    private delegate void _DelGotoLevel();

    /// <summary>
    /// The transition delegate must be stored before UnLoad starts, because UnLoad runs it only
    /// after the current scene is torn down. The same pattern is used by each On* method.
    /// </summary>
    public static void OnAttack()
    {
        _delGotoLevel = DelGotoAttackLevel;
        Instance.StartCoroutine(Instance.UnLoad(false));
    }

    /// <summary>
    /// Sets the next level name and starts the unload through the loading manager.
    /// </summary>
    static void DelGotoAttackLevel()
    {
        LevelLoading.nextLevel = "ui_002";
        LoadManager.Instance.StartUnLoading();
    }

    public static void OnViewPlayer()
    {
        _delGotoLevel = DelGotoViewPlayerLevel;
        Instance.StartCoroutine(Instance.UnLoad(false));
    }

    static void DelGotoViewPlayerLevel()
    {
        LevelLoading.nextLevel = "ui_005";
        LoadManager.Instance.StartUnLoading();
    }

    public static void OnReplay()
    {
        _delGotoLevel = DelGotoReplayLevel;
        Instance.StartCoroutine(Instance.UnLoad(false));
    }

    static void DelGotoReplayLevel()
    {
        LevelLoading.nextLevel = "ui_003";
        LoadManager.Instance.StartUnLoading();
    }

    public static void OnEvent()
    {
        _delGotoLevel = DelGotoEventLevel;
        Instance.StartCoroutine(Instance.UnLoad(false));
    }

    static void DelGotoEventLevel()
    {
        LevelLoading.nextLevel = "ui_006_Event";
        // Unlike the other transitions, this loads the loading scene directly instead of going
        // through StartUnLoading.
        Application.LoadLevel("ui_loading");
    }

    /// <summary>
    /// With bReLogin true, UnLoad treats this as a restart and skips the server save. The next
    /// Login then does a full login, because bNeedLogin takes the same value.
    /// </summary>
    public static void OnBackHome(bool bReLogin = false)
    {
        if (Instance == null)
        {
            UnityEngine.Debug.Log("OnBackHome:" + bReLogin + ", Level Instance is NULL!");
            return;
        }

        bNeedLogin = bReLogin;
        _delGotoLevel = DelGotoBackHomeLevel;

        Instance.StartCoroutine(Instance.UnLoad(bReLogin));
    }

    /// <summary>
    /// On a relogin it restarts the network, clears login and event state, and discards the kept
    /// player role so InitPlayer builds a new one. It then saves the local record and loads either
    /// the relogin flow or the home level.
    /// </summary>
    static void DelGotoBackHomeLevel()
    {
        bool bNeedClearEvent = false;

        if (bNeedLogin)
        {
            NetMessageCenter.Instance.Restart();
            EventManage.Instance.IsActivation = false;
            PlayerNetStateManager.getInstance().IsLoginInSuccess = false;

            if (_playerRoleCopy != null)
            {
                _playerRoleCopy.Clean();
                _playerRoleCopy.UnRegisterListener();
                NoticeDataManager.Instance.UnRegisterListener();
                _playerRoleCopy = null;
            }
            
            bNeedClearEvent = EventManage.Instance.GetEventRun;
            if (EventManage.Instance.GetEventRun)
            {
                EventManage.Clear();
                EventState.Clear();
            }
        }
        // The map data is written to local storage only when a build uid exists and no running
        // event was cleared by this relogin.
        if (UidTool.UIDInfo.buildUid > 0 && !bNeedClearEvent)
        {
            RecordManager.Instance().CurrentMapData.SaveRms();
            RMS.Instance.SaveToDisk();
        }

        // A platform that needs a relogin clears event state unconditionally and starts the
        // relogin flow instead of loading the home level.
        if (PlatformManager.Instance.GetCurrentPlatform().NeedRelogin)
        {            
            EventManage.Clear();
            EventState.Clear();
            LoadManager.Instance.StartRelogin();
        }
        else
        {
            LevelLoading.nextLevel = "ui_001";
            LoadManager.Instance.StartUnLoading();
        }
    }
}
