// Stand-in for the Unity engine (not Unity itself): the host-facing API.
//
// UnityEngine.Engine is what the host (example/Host) calls to play Unity's part:
//   Engine.ResourcesPath       folder that Resources.Load reads (files: <path>, <path>.txt, <path>.bytes ...)
//   Engine.PersistentDataPath  Application.persistentDataPath; PlayerPrefs live there (PlayerPrefs.json)
//   Engine.DataPath            Application.dataPath
//   Engine.Log                 where Debug.Log/LogWarning/LogError/LogException write (default: standard error)
//   Engine.SceneBuilder        called with the scene name when the game loads a level (Application.LoadLevel),
//                              after the old scene's objects (all but DontDestroyOnLoad ones) are gone
//   Engine.LoadLevel(name)     does the same at once (e.g. for the first scene)
//   Engine.Step(dt)            one frame: Time advances by dt (times timeScale); Start for new scripts, FixedUpdate,
//                              Update, Invoke, coroutines, LateUpdate, end-of-frame coroutines, deferred Destroy,
//                              a pending level load
//   Engine.SetScreenSize, SetPlatform, SetMouse, SetMouseButton, SetKey, SetTouches: the device and its input
//   Engine.Pause(bool)         OnApplicationPause(bool) to every active object;  Engine.Quit(): OnApplicationQuit
//   Engine.QuitRequested       true once the game called Application.Quit (or Engine.Quit)
//   Engine.Reset()             ends every object (DontDestroyOnLoad too) and scheduled work, clears the quit flag,
//                              the input and the Resources cache (for a second run in the same process, e.g. in tests)
//   Engine.IsPlaceholder(go)   whether an object stands for a missing asset (blank: it answers every lookup)
//   Engine.CreatePlaceholder(name)  a blank scene object of that kind (e.g. for a view the scene would hold)
using System;
using System.IO;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		public static string PersistentDataPath
		{
			get { return s_Persistent; }
			set { s_Persistent = value; PlayerPrefs.Reload(); }
		}
		static string s_Persistent = Path.Combine(Path.GetTempPath(), "game-data");
		public static string DataPath { get; set; } = Directory.GetCurrentDirectory();
		public static TextWriter Log { get; set; } = Console.Error;
		public static Action<string> SceneBuilder { get; set; }
		public static bool QuitRequested { get { return Application.s_QuitRequested; } }

		public static void Step(float dt) { Scene.Step(dt); }

		public static void LoadLevel(string name) { Scene.LoadLevelNow(name); }

		public static void Reset()
		{
			Scene.Reset();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			Input.Clear();
		}

		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetPlatform(RuntimePlatform platform, bool isEditor)
		{
			Application.platform = platform;
			Application.isEditor = isEditor;
		}

		public static void SetMouse(Vector3 position) { Input.s_MousePosition = position; }
		public static void SetMouseButton(int button, bool down) { Input.s_Mouse[button] = down; }

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				Input.s_Keys.Add(key);
			else
				Input.s_Keys.Remove(key);
		}

		public static void SetTouches(params Touch[] touches) { Input.s_Touches = touches ?? new Touch[0]; }

		public static void Pause(bool paused) { Scene.Broadcast("OnApplicationPause", paused); }
		public static void Quit() { Application.Quit(); }

		public static bool IsPlaceholder(GameObject go) { return !Object.IsNull(go) && go.m_IsPlaceholder; }
		public static GameObject CreatePlaceholder(string name) { return Scene.CreatePlaceholder(name, false); }
	}
}
