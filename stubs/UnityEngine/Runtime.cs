// Stand-in for the Unity engine (not Unity itself): Time, Input, Screen, Application, PlayerPrefs, Resources,
// Debug, Random, SystemInfo, LayerMask and the attributes the game's scripts carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		/// <summary>
		/// Unity's fixedTime moves in fixedDeltaTime steps as physics ticks. Here it is simply
		/// time, and nothing here derives it from fixedDeltaTime.
		/// </summary>
		public static float fixedTime { get { return time; } }
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		internal static int frameCount { get; private set; }

		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			// Unity reads this from the real clock. Here it grows only by the host's dt and is not
			// scaled by timeScale. For example, with timeScale 0 and dt 0.02, deltaTime is 0 and
			// time stands still, while this still advances by 0.02.
			realtimeSinceStartup += dt;
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>Made by the host (Engine.SetTouches).</summary>
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		Escape = 27,
		F12 = 293,
		LeftShift = 304,
		LeftControl = 306,
		LeftAlt = 308
	}

	/// <summary>The host feeds the state (Engine.SetMouse/SetMouseButton/SetKey/SetTouches); key Down/Up compare with the last frame.</summary>
	public static class Input
	{
		internal static Vector3 s_MousePosition;
		internal static readonly bool[] s_Mouse = new bool[3];
		internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysPrev = new HashSet<KeyCode>();
		internal static Touch[] s_Touches = new Touch[0];

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return s_Mouse[button]; }
		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_KeysPrev.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_KeysPrev.Contains(key); }
		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		internal static void Clear()
		{
			s_MousePosition = Vector3.zero;
			Array.Clear(s_Mouse, 0, s_Mouse.Length);
			s_Keys.Clear();
			s_KeysPrev.Clear();
			s_Touches = new Touch[0];
		}

		internal static void EndFrame()
		{
			s_KeysPrev.Clear();
			s_KeysPrev.UnionWith(s_Keys);
		}
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 960;
		public static int height { get; internal set; } = 640;
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		internal static string s_LoadedLevelName = "";
		internal static bool s_QuitRequested;

		public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;
		public static bool isEditor { get; internal set; }
		public static string dataPath { get { return Engine.DataPath; } }
		public static string persistentDataPath { get { return Engine.PersistentDataPath; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static bool isLoadingLevel { get { return Scene.pendingLevel != null; } }

		/// <summary>Ends the current scene's objects at the end of the frame, then has the host build the named scene.</summary>
		public static void LoadLevel(string name)
		{
			Scene.pendingLevel = name;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Scene.pendingLevel = name;
			Scene.pendingLevelOp = new AsyncOperation();
			return Scene.pendingLevelOp;
		}

		/// <summary>OnApplicationQuit goes to every active object at the end of the frame; the host then stops.</summary>
		public static void Quit()
		{
			if (s_QuitRequested)
				return;
			s_QuitRequested = true;
			if (!Scene.inFrame)
				Scene.Broadcast("OnApplicationQuit", null);
		}

		/// <summary>Opens nothing: the URL is only logged.</summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}
	}

	/// <summary>Kept in PlayerPrefs.json in the persistent data folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values;

		static string FilePath { get { return Path.Combine(Engine.PersistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = new Dictionary<string, string>();
					try
					{
						if (File.Exists(FilePath))
							s_Values = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? s_Values;
					}
					catch (Exception e)
					{
						Debug.LogWarning("PlayerPrefs: can't read " + FilePath + ": " + e.Message);
					}
				}
				return s_Values;
			}
		}

		internal static void Reload() { s_Values = null; }

		public static string GetString(string key) { return Values.TryGetValue(key, out string v) ? v : ""; }
		/// <summary>
		/// Each SetString rewrites the whole PlayerPrefs.json at once, whereas Unity holds changes
		/// in memory until PlayerPrefs.Save or a normal quit writes them.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; Save(); }

		static void Save()
		{
			try
			{
				Directory.CreateDirectory(Engine.PersistentDataPath);
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
			}
			catch (Exception e)
			{
				Debug.LogWarning("PlayerPrefs: can't write " + FilePath + ": " + e.Message);
			}
		}
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public byte[] bytes { get { return m_Bytes; } }

		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
	}

	/// <summary>Loads from the host's Resources folder: files become TextAssets; anything missing (the art) is a blank placeholder.</summary>
	public static class Resources
	{
		static readonly string[] s_Extensions = { "", ".txt", ".bytes", ".json", ".xml", ".csv" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			if (s_Cache.TryGetValue(key, out Object cached) && !Object.IsNull(cached))
				return cached;
			Object result = null;
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
			{
				foreach (string ext in s_Extensions)
				{
					string file = Path.Combine(Engine.ResourcesPath, path + ext);
					if (File.Exists(file))
					{
						result = new TextAsset(Path.GetFileNameWithoutExtension(path), File.ReadAllBytes(file));
						break;
					}
				}
			}
			if (result == null)
				result = Blank(path, systemTypeInstance);
			if (result != null)
				s_Cache[key] = result;
			return result;
		}

		static Object Blank(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Object) || type == typeof(GameObject))
				return Scene.CreatePlaceholder(name, true);
			if (typeof(Component).IsAssignableFrom(type))
				return Scene.CreatePlaceholder(name, true).GetComponent(type);
			if (type == typeof(Texture) || type == typeof(Texture2D))
				return new Texture2D(2, 2) { name = name };
			if (type == typeof(Material))
				return new Material((Shader)null) { name = name };
			if (type == typeof(AudioClip))
				return new AudioClip { name = name };
			return null;
		}

		internal static void ClearCache() { s_Cache.Clear(); }

		/// <summary>
		/// This frees nothing in this stub. Unity unloads assets that nothing references any more
		/// and hands back an AsyncOperation.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Debug
	{
		static void Write(string kind, object message)
		{
			System.IO.TextWriter w = Engine.Log;
			if (w != null)
				lock (w)
					w.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		internal static void LogException(Exception exception) { Write("Exception: ", exception); }

	}

	/// <summary>Unity's xorshift128 generator, seeded as Unity seeds it.</summary>
	public static class Random
	{
		static uint s0, s1, s2, s3;
		static int s_Seed;

		static Random() { seed = Environment.TickCount; }

		public static int seed
		{
			get { return s_Seed; }
			set
			{
				s_Seed = value;
				s0 = (uint)value;
				s1 = s0 * 1812433253u + 1u;
				s2 = s1 * 1812433253u + 1u;
				s3 = s2 * 1812433253u + 1u;
			}
		}

		static uint Next()
		{
			uint t = s0 ^ (s0 << 11);
			s0 = s1;
			s1 = s2;
			s2 = s3;
			s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
			return s3;
		}

		/// <summary>0..1 inclusive.</summary>
		public static float value { get { return (Next() & 0x7FFFFFu) / 8388607f; } }

		/// <summary>min inclusive, max exclusive (min if they are equal).</summary>
		public static int Range(int min, int max)
		{
			if (min == max)
				return min;
			if (max > min)
				return min + (int)(Next() % (uint)(max - min));
			return min - (int)(Next() % (uint)(min - max));
		}

		/// <summary>min and max inclusive.</summary>
		public static float Range(float min, float max) { return min + (max - min) * value; }

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true)
				{
					Vector3 v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f)
						return v;
				}
			}
		}

	}

	public static class SystemInfo
	{
		/// <summary>
		/// Unity reports the machine's RAM in megabytes. Here the figure is the .NET GC's total
		/// available memory, which can be a container or process limit, divided by 1024*1024.
		/// </summary>
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
	}

	public struct LayerMask
	{
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
		{
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
		};

		/// <summary>Built-in layers by their Unity numbers; other names get the user layers 8.. in order of first use.</summary>
		public static int NameToLayer(string layerName)
		{
			lock (s_Layers)
			{
				if (!s_Layers.TryGetValue(layerName, out int layer))
				{
					// Unity gives -1 for a layer name not set up in the project. Here an unknown
					// name is handed the next user layer: with only the 5 built-ins known, the
					// first new name gets 8 + 5 - 5 = 8 and the next gets 9. It returns -1 only
					// once 31 is passed.
					layer = 8 + s_Layers.Count - 5;
					if (layer > 31)
						return -1;
					s_Layers[layerName] = layer;
				}
				return layer;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	internal sealed class RequireComponent : Attribute
	{
		internal Type m_Type;

		public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
	}
}
