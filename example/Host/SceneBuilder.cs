// The host's scene builder: creates the root objects a scene of the game holds in the Unity editor (the scenes
// themselves are not part of the project), wires their inspector fields and wakes them in the order Unity would.
using System;
using System.Collections.Generic;
using System.Linq;
using Navigation;
using UnityEngine;

public sealed class SceneBuilder
{
    public const string StartScene = "start";
    public const string LoadingScene = "ui_loading";
    public const string HomeScene = "ui_001";
    public const string AttackScene = "ui_002";
    public const string ReplayScene = "ui_003";
    public const string VisitScene = "ui_005";
    public const string EventScene = "ui_006_Event";
    public const string EditorScene = "editor";

    // Each game scene: its SceneBase class and the view it shows as Level.interfaceView.
    static readonly Dictionary<string, Type[]> GameScenes = new Dictionary<string, Type[]>
    {
        { HomeScene, new[] { typeof(SceneBuilding), typeof(ViewInterface) } },
        { AttackScene, new[] { typeof(SceneAttack), typeof(AttackViewInterface) } },
        { ReplayScene, new[] { typeof(SceneReplay), typeof(ReplayViewInterface) } },
        { VisitScene, new[] { typeof(SceneViewPlayer), typeof(ViewOtherPlayerInterface) } },
        // The card event's scene shows the story cards and the tutorial's dialogs, no base and no home interface.
        { EventScene, new[] { typeof(SceneEventCard), null } },
        { EditorScene, new[] { typeof(SceneEdit), typeof(EditorViewInterface) } },
    };

    static readonly Type[] InterfaceViews = GameScenes.Values.Select(s => s[1]).Where(t => t != null).Distinct().ToArray();

    public static bool IsKnown(string scene)
    {
        return scene == StartScene || scene == LoadingScene || GameScenes.ContainsKey(scene);
    }

    /// <summary>Builds the named scene; the objects of the scene before are already gone.</summary>
    public void Build(string scene)
    {
        Console.WriteLine("[host] scene " + scene);
        // The roots are made under one inactive holder, so that, as in Unity, every object of the scene is active
        // (FindObjectOfType finds it) when the first Awake runs.
        var holder = new GameObject("scene " + scene);
        holder.SetActive(false);
        var wake = new List<GameObject>();
        GameObject camera = NewRoot("Main Camera", holder, wake);
        Camera cam = camera.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 40f;
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(30f, 45f, 0f);
        // The game keeps its camera on the ground at the point it looks at (ScreenDrag, BuildABuilding, the tutorial
        // compare the camera's x and z with the map's); the orthographic view with its negative near plane sees the map.
        camera.transform.position = Vector3.zero;

        if (scene == StartScene)
        {
            BuildStart(cam, holder, wake);
        }
        else if (scene == LoadingScene)
        {
            NewRoot("LevelLoading", holder, wake).AddComponent<LevelLoading>();
        }
        else if (GameScenes.TryGetValue(scene, out Type[] kind))
        {
            BuildGameScene(cam, kind[0], kind[1], scene == EditorScene, holder, wake);
        }
        else
        {
            throw new ArgumentException("no such scene: " + scene);
        }

        holder.SetActive(true);
        foreach (GameObject root in wake.Where(root => root != null))
        {
            root.transform.parent = null;
        }
        UnityEngine.Object.DestroyImmediate(holder);
    }

    // The first scene: the platform login (PlatformManager.ShowLogin, which loads ui_loading once it is done).
    void BuildStart(Camera camera, GameObject holder, List<GameObject> wake)
    {
        GameObject login = NewRoot("PlatformLogin", holder, wake);
        PlatformPPLogin ppLogin = login.AddComponent<PlatformPPLogin>();
        ppLogin.camera = camera;
        ppLogin.LabelLoading = NewChild(login, "LabelLoading").AddComponent<UILabel>();
        ppLogin.logo = NewChild(login, "logo").AddComponent<UITexture>();
    }

    void BuildGameScene(Camera camera, Type sceneType, Type interfaceType, bool editor, GameObject holder, List<GameObject> wake)
    {
        // Level wakes first (it is the first root after the camera): the views' Init already asks for Level.Instance, and
        // a Level found before its own Awake would take itself for a second one and go.
        GameObject levelObject = NewRoot("Level", holder, wake);

        // The world: ScreenDrag (camera drag and the touches on the map), SceneMap, the scene class.
        GameObject dragObject = NewRoot("ScreenDrag", holder, wake);
        ScreenDrag screenDrag = dragObject.AddComponent<ScreenDrag>();
        GameObject bg = NewChild(dragObject, "bg");
        bg.transform.rotation = camera.transform.rotation;
        screenDrag.bg = bg.transform;
        screenDrag.screenSize = new Vector2(200f, 150f);

        GameObject mapObject = NewRoot("SceneMap", holder, wake);
        SceneMap sceneMap = mapObject.AddComponent<SceneMap>();
        sceneMap.row = 100;
        sceneMap.col = 100;
        sceneMap.cellSize = 1;
        sceneMap.buildCellSize = 2;
        sceneMap.screenDrag = screenDrag;
        sceneMap.ScenePlane = NewChild(mapObject, "ScenePlane");
        sceneMap.ScenePlane.AddComponent<MeshRenderer>();
        sceneMap.flagDefines = new List<FieldFlagInfo>
        {
            new FieldFlagInfo { idx = 0, name = "ground", cost = 1, canWalk = true },
            new FieldFlagInfo { idx = 1, name = "building", cost = 1, canWalk = true },
            new FieldFlagInfo { idx = 2, name = "wall", cost = 20, canWalk = true },
            new FieldFlagInfo { idx = 3, name = "block", cost = 1, canWalk = false },
        };

        GameObject sceneObject = NewRoot("Scene", holder, wake);
        var gameScene = (SceneBase)sceneObject.AddComponent(sceneType);
        gameScene.sceneMap = sceneMap;

        // The interface: UIRoot with its camera, the UIManager, and one object per view of the game.
        GameObject uiObject = NewRoot("UI Root", holder, wake);
        UIRoot uiRoot = uiObject.AddComponent<UIRoot>();
        GameObject uiCameraObject = NewChild(uiObject, "Camera");
        Camera uiCamera = uiCameraObject.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = 1f;
        uiCameraObject.AddComponent<UICamera>();
        GameObject viewRoot = NewChild(uiCameraObject, "Anchor");
        ViewBase interfaceView = null;
        foreach (Type viewType in ViewTypes(interfaceType, editor))
        {
            GameObject viewObject = Engine.CreatePlaceholder(viewType.Name);
            viewObject.transform.parent = viewRoot.transform;
            viewObject.SetActive(false);
            var view = (ViewBase)viewObject.AddComponent(viewType);
            WidgetGroups.Apply(view);
            if (view is ViewVipDetail vipDetail)
            {
                // The VIP view's charge button is its benefit panel's labelled one: both fields name one button.
                if (vipDetail.BtnVipCharge != null)
                {
                    UnityEngine.Object.DestroyImmediate(vipDetail.BtnVipCharge.gameObject);
                }
                vipDetail.BtnVipCharge = vipDetail.vipBenefit.BtnVipCharge;
            }
            if (viewType == interfaceType)
            {
                interfaceView = view;
            }
        }
        GridItemPrefabs.Fill(viewRoot);
        GameObject eventViews = Engine.CreatePlaceholder("GameEventViewManage");
        eventViews.transform.parent = viewRoot.transform;
        GameEventViewManage eventManage = eventViews.AddComponent<GameEventViewManage>();
        // The scene holds no card event (its field is empty): StartCardEvent loads the prefab ui/CardEvent/CardEvent.
        if (eventManage.CardEventObj != null)
        {
            UnityEngine.Object.DestroyImmediate(eventManage.CardEventObj.gameObject);
            eventManage.CardEventObj = null;
        }
        // The scripted events' dialog OK button: an EventButton that registers itself as DialogButtonOk; its click
        // goes to GameButtonMessage; its collider takes a tap anywhere.
        GameObject dialogOk = NewChild(eventViews, "DialogButtonOk");
        dialogOk.AddComponent<BoxCollider>();
        EventButton okButton = dialogOk.AddComponent<EventButton>();
        okButton.ButtonType = AutoGenerate.Type.TipButtonType.DialogButtonOk;
        okButton.AutoAdd = true;
        dialogOk.AddComponent<GameButtonMessage>();

        GameObject managerObject = NewRoot("UIManager", holder, wake);
        UIManager uiManager = managerObject.AddComponent<UIManager>();
        uiManager.uiRoot = uiRoot;
        uiManager.uiCamera = uiCamera;

        // UI that lives in the world (the build menu over a building).
        GameObject gameUiObject = NewRoot("GameUIRoot", holder, wake);
        LeUIRoot gameUIRoot = gameUiObject.AddComponent<LeUIRoot>();
        GameObject menuObject = Engine.CreatePlaceholder("MenuBuild");
        menuObject.transform.parent = gameUiObject.transform;
        // Hidden until a building is placed (Level.ShowMenuBuild).
        menuObject.SetActive(false);
        MenuBuild menuBuild = menuObject.AddComponent<MenuBuild>();

        // Its Awake starts the load, which waits for all of the above.
        Level level = levelObject.AddComponent<Level>();
        level.gameScene = gameScene;
        level.interfaceView = interfaceView;
        level.gameUIRoot = gameUIRoot;
        level.menuBuild = menuBuild;
    }

    // The views a scene holds: its own interface and every other view of the game; editor views only in the editor.
    static IEnumerable<Type> ViewTypes(Type interfaceType, bool editor)
    {
        Type[] all = typeof(ViewBase).Assembly.GetTypes()
            .Where(t => typeof(ViewBase).IsAssignableFrom(t) && t != typeof(ViewBase) && !t.IsAbstract && !t.IsGenericType)
            .OrderBy(t => t.Name, StringComparer.Ordinal)
            .ToArray();
        if (interfaceType != null)
        {
            yield return interfaceType;
        }
        foreach (Type t in all)
        {
            bool isBase = all.Any(other => other.BaseType == t);
            bool editorView = t.Name.StartsWith("Editor", StringComparison.Ordinal);
            if (t != interfaceType && !isBase && !InterfaceViews.Contains(t) && editorView == editor)
            {
                yield return t;
            }
        }
    }

    // A root object of the scene; it wakes when the whole scene is built.
    static GameObject NewRoot(string name, GameObject holder, List<GameObject> wake)
    {
        var go = new GameObject(name);
        go.transform.parent = holder.transform;
        wake.Add(go);
        return go;
    }

    static GameObject NewChild(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}
