// Stand-in for the Unity engine (not Unity itself): camera (orthographic maths), and renderers, materials, meshes,
// particles, audio, animation, colliders and GUI that keep their values and draw or play nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera: orthographicSize is half the view's height in world units.</summary>
	public class Camera : Behaviour
	{
		static readonly List<Camera> s_All = new List<Camera>();

		public Camera() { s_All.Add(this); }

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public Rect pixelRect { get { return new Rect(Screen.width * rect.x, Screen.height * rect.y, pixelWidth, pixelHeight); } }
		public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		/// <summary>The enabled, active camera tagged "MainCamera", else the first enabled, active camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				s_All.RemoveAll(c => c.m_Destroyed);
				foreach (Camera c in s_All)
				{
					if (c.m_GameObject == null || c.m_GameObject.m_IsAsset || !c.enabled || !c.m_GameObject.activeInHierarchy)
						continue;
					if (c.m_GameObject.tag == "MainCamera")
						return c;
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public static Camera[] allCameras
		{
			get
			{
				s_All.RemoveAll(c => c.m_Destroyed);
				return s_All.FindAll(c => c.m_GameObject != null && !c.m_GameObject.m_IsAsset && c.enabled && c.m_GameObject.activeInHierarchy).ToArray();
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x * 2f - 1f) * orthographicSize * aspect, (p.y * 2f - 1f) * orthographicSize, p.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
			return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f, (local.y / orthographicSize + 1f) * 0.5f, local.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 p)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + p.x * r.width, r.y + p.y * r.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
		}

		public Ray ViewportPointToRay(Vector3 p)
		{
			return new Ray(ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
		}
	}

	public class Renderer : Component
	{
		Material m_Shared;
		bool m_Instanced;

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int sortingOrder { get; set; }

		/// <summary>A renderer whose material is missing (the art is not here) has a blank one.</summary>
		public Material sharedMaterial
		{
			get { return m_Shared ?? (m_Shared = new Material((Shader)null)); }
			set { m_Shared = value; m_Instanced = false; }
		}

		/// <summary>The renderer's own copy of its shared material, made on first use as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					m_Shared = new Material(sharedMaterial);
					m_Instanced = true;
				}
				return m_Shared;
			}
			set { m_Shared = value; m_Instanced = true; }
		}

		public Material[] sharedMaterials
		{
			get { return m_Shared == null ? new Material[0] : new[] { m_Shared }; }
			set { sharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] materials
		{
			get { return new[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
	}

	public class ParticleSystemRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			if (!s_Shaders.TryGetValue(name, out Shader s))
				s_Shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
		readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		readonly Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
		readonly Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			renderQueue = source.renderQueue;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
			m_Floats = new Dictionary<string, float>(source.m_Floats);
		}

		public Shader shader { get; set; }
		public int renderQueue { get; set; } = -1;

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return m_Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { return m_Textures.TryGetValue(propertyName, out Texture t) ? t : null; }
		public void SetTextureScale(string propertyName, Vector2 scale) { m_Scales[propertyName] = scale; }
		public Vector2 GetTextureScale(string propertyName) { return m_Scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { return m_Offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public void SetFloat(string propertyName, float value) { m_Floats[propertyName] = value; }
		public float GetFloat(string propertyName) { return m_Floats.TryGetValue(propertyName, out float f) ? f : 0f; }
		public bool HasProperty(string propertyName) { return true; }
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		ARGB4444 = 2,
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			this.format = format;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		public TextureFormat format { get; private set; }

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_Pixels[y * width + x] = color;
		}

		public Color GetPixel(int x, int y)
		{
			return x >= 0 && y >= 0 && x < width && y < height ? m_Pixels[y * width + x] : Color.clear;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length)
						SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		public void SetPixels(Color[] colors) { SetPixels(0, 0, width, height, colors); }
		public Color[] GetPixels() { return (Color[])m_Pixels.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
		public Bounds bounds { get; set; }

		public void Clear()
		{
			vertices = new Vector3[0];
			normals = new Vector3[0];
			uv = new Vector2[0];
			colors = new Color[0];
			triangles = new int[0];
		}

		public void RecalculateBounds()
		{
			if (vertices.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(vertices[0], Vector3.zero);
			foreach (Vector3 v in vertices)
				b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals() { }
	}

	public class MeshFilter : Component
	{
		Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		public Mesh mesh
		{
			get { return m_Mesh ?? (m_Mesh = new Mesh()); }
			set { m_Mesh = value; }
		}
	}

	/// <summary>Keeps its settings and play state; emits nothing.</summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position { get; set; }
			public float size { get; set; }
			public float lifetime { get; set; }
			public Color32 color { get; set; }
		}

		bool m_Playing;
		float m_StartTime;

		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;
		public float playbackSpeed { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public bool enableEmission { get; set; } = true;
		public int particleCount { get { return 0; } }
		public float time { get { return m_Playing ? Math.Min(Time.time - m_StartTime, loop ? float.MaxValue : duration) : 0f; } }
		public bool isPlaying { get { return m_Playing && (loop || Time.time - m_StartTime < duration); } }
		public bool isStopped { get { return !isPlaying; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_StartTime = Time.time;
			if (withChildren)
				foreach (ParticleSystem p in Children())
					p.Play(false);
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			m_Playing = false;
			if (withChildren)
				foreach (ParticleSystem p in Children())
					p.Stop(false);
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { }

		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren) { return isPlaying; }

		public int GetParticles(Particle[] particles) { return 0; }

		IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				if (!ReferenceEquals(p, this))
					yield return p;
		}
	}

	public class AudioClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>Keeps clip, volume and loop; a clip "plays" for its length (a blank clip has none).</summary>
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop ? clip.length > 0f : Time.realtimeSinceStartup - m_StartTime < clip.length); }
		}

		public void Play() { m_Playing = true; m_StartTime = Time.realtimeSinceStartup; }
		public void Stop() { m_Playing = false; }
		public void Pause() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically { get; set; } = true;
		public bool isPlaying { get { return false; } }
		public bool Play() { return false; }
		public bool Play(string animation) { return false; }
		public void Stop() { }
		public void Stop(string name) { }
		public bool IsPlaying(string name) { return false; }
	}

	public struct Keyframe
	{
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}

		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }
	}

	/// <summary>Hermite curve through its keys, clamped before the first and after the last.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys;

		public AnimationCurve() { keys = new Keyframe[0]; }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys != null ? (Keyframe[])keys.Clone() : new Keyframe[0]; }

		public int length { get { return keys.Length; } }

		public float Evaluate(float time)
		{
			if (keys.Length == 0)
				return 0f;
			if (time <= keys[0].time)
				return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (time >= last.time)
				return last.value;
			for (int i = 0; i < keys.Length - 1; i++)
			{
				Keyframe a = keys[i], b = keys[i + 1];
				if (time > b.time)
					continue;
				float dt = b.time - a.time;
				if (dt <= 0f)
					return b.value;
				float t = (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
				return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
					+ (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
			}
			return last.value;
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class GUIText : Behaviour
	{
		public string text { get; set; } = "";
	}

	/// <summary>Immediate-mode GUI: draws nothing; a text field gives back its text, a button is never pressed.</summary>
	public static class GUILayout
	{
		public static void BeginHorizontal() { }
		public static void EndHorizontal() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text) { }
		public static string TextField(string text) { return text; }
		public static bool Button(string text) { return false; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
