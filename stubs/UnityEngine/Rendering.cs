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

		internal Camera() { s_All.Add(this); }

		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; } = true;
		public float nearClipPlane { get; set; } = 0.3f;
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		/// <summary>The camera fills the screen.</summary>
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

		/// <summary>The enabled, active camera tagged "MainCamera", else the first enabled, active camera.</summary>
		public static Camera mainCamera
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
					// Unity's Camera.main looks only for the MainCamera tag and gives null when no
					// enabled camera carries it. This getter instead falls back to the first
					// enabled camera on an active, non-asset object.
					if (first == null)
						first = c;
				}
				return first;
			}
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x * 2f - 1f) * orthographicSize * aspect, (p.y * 2f - 1f) * orthographicSize, p.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		Vector3 WorldToViewportPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (p - t.position);
			return new Vector3((local.x / (orthographicSize * aspect) + 1f) * 0.5f, (local.y / orthographicSize + 1f) * 0.5f, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z)); }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane)), transform.forward);
		}
	}

	public class Renderer : Component
	{
		Material m_Shared;
		bool m_Instanced;

		public bool enabled { get; set; } = true;

		/// <summary>A renderer whose material is missing (the art is not here) has a blank one.</summary>
		public Material sharedMaterial
		{
			// Unity gives null for a renderer with no material. This getter instead makes a
			// shaderless Material on first read and keeps it.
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
			// Unity's Shader.Find gives null for a name it does not know. Here any name gets a
			// Shader, made on the first call and handed back on later ones.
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

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader != null ? shader.name : "";
		}

		internal Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
		}

		public Shader shader { get; set; }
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
	}

	public enum TextureFormat
	{
		RGBA32 = 4
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] m_Pixels;

		internal Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		/// <summary>
		/// The format and mipmap arguments are ignored: pixels are kept as Color values whatever
		/// format is asked for, whereas Unity honours both.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			m_Pixels = new Color[Math.Max(0, width * height)];
		}

		void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				m_Pixels[y * width + x] = color;
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					if (j * blockWidth + i < colors.Length)
						SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}

		/// <summary>
		/// Unity uploads the changed pixels to the GPU here. This stub does nothing, since the
		/// pixels live only in the Color array.
		/// </summary>
		public void Apply() { }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices { get; set; } = new Vector3[0];
		public Vector3[] normals { get; set; } = new Vector3[0];
		public Vector2[] uv { get; set; } = new Vector2[0];
		public Color[] colors { get; set; } = new Color[0];
		public int[] triangles { get; set; } = new int[0];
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

	/// <summary>Keeps its settings and play state; emits no particles.</summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public float size { get; set; }
		}

		bool m_Playing;
		float m_StartTime;

		public float duration { get; set; } = 5f;
		public float emissionRate { get; set; } = 10f;
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		/// <summary>
		/// This is always 0 here, as is the count from GetParticles; Unity gives the number of live
		/// particles.
		/// </summary>
		public int particleCount { get { return 0; } }
		/// <summary>Plays once: it plays for its duration and is alive until its last particles' lifetime is over.</summary>
		public float time { get { return isPlaying ? Time.time - m_StartTime : 0f; } }
		public bool isPlaying { get { return m_Playing && Time.time - m_StartTime < duration; } }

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

		public bool IsAlive(bool withChildren) { return m_Playing && Time.time - m_StartTime < duration + startLifetime; }

		public int GetParticles(Particle[] particles) { return 0; }

		/// <summary>As with Unity's play-on-awake: playing from when its object becomes active until it goes inactive.</summary>
		internal void SetObjectActive(bool active)
		{
			if (active)
				Play(false);
			else
				m_Playing = false;
		}

		IEnumerable<ParticleSystem> Children()
		{
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(true))
				if (!ReferenceEquals(p, this))
					yield return p;
		}
	}

	public class AudioClip : Object
	{
		internal float length;
	}

	/// <summary>Keeps clip, volume and loop; a clip "plays" for its length (a blank clip has none).</summary>
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_StartTime;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;

		public bool isPlaying
		{
			get { return m_Playing && clip != null && (loop ? clip.length > 0f : Time.realtimeSinceStartup - m_StartTime < clip.length); }
		}

		public void Play() { m_Playing = true; m_StartTime = Time.realtimeSinceStartup; }
		public void Stop() { m_Playing = false; }
	}

	/// <summary>Plays nothing: its clips are art.</summary>
	public class Animation : Behaviour
	{
		/// <summary>
		/// This always returns false here, whereas Unity's Play returns true when it starts the
		/// default clip.
		/// </summary>
		public bool Play() { return false; }
	}

	/// <summary>The game's curves are art (set in prefabs, which are not here): a blank curve is the straight line
	/// value = time, so what it eases still goes from start to end.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public float Evaluate(float time) { return time; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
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
