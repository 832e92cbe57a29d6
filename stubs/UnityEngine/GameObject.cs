// Stand-in for the Unity engine (not Unity itself): GameObject with components, activation and lookups.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroy;
		/// <summary>A prefab or other loaded asset: not in the scene, gets no messages.</summary>
		internal bool m_IsAsset;
		/// <summary>Stands for a missing asset: lookups on it create what they ask for.</summary>
		internal bool m_IsPlaceholder;
		/// <summary>Made by Instantiate: a prefab's object.</summary>
		internal bool m_IsInstance;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_IsAsset = Scene.creatingAsset > 0;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Scene.Register(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored in this stub, while Unity takes only layers 0 to 31 and logs an error
		/// for any other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is stored in this stub, while Unity throws when the tag is not one defined in
		/// the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf)
						return false;
				return true;
			}
		}

		/// <summary>Unity 4's old flag: reads as activeInHierarchy, writes as SetActive.</summary>
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now)
				Scene.HierarchyActiveChanged(this, now);
		}

		public void SetActiveRecursively(bool state)
		{
			if (state)
				SetActive(true);
			foreach (Transform c in m_Transform.m_Children.ToArray())
				c.m_GameObject.SetActiveRecursively(state);
			if (!state)
				SetActive(false);
		}

		public Component AddComponent(Type componentType) { return Scene.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)Scene.AddComponent(this, typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = Scene.FindType(className);
			if (t == null)
			{
				Debug.LogError("AddComponent: no class named " + className);
				return null;
			}
			return AddComponent(t);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			if (m_IsPlaceholder)
			{
				// a blank asset stands for a prefab of the game's own kind named like it (ui/MessageBox/MessageBoxCost)
				Type named = Scene.FindType(name.Replace("(Clone)", ""));
				if (named != null && type.IsAssignableFrom(named) && Scene.CanCreate(named))
					return Scene.AddComponent(this, named, true);
				if (Scene.CanCreate(type))
					return Scene.AddComponent(this, type, true);
			}
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components)
				if (c.GetType().Name == type && !c.m_Destroyed)
					return c;
			if (m_IsPlaceholder)
			{
				Type t = Scene.FindType(type);
				if (t != null && Scene.CanCreate(t))
					return Scene.AddComponent(this, t, true);
			}
			return null;
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (c is T tc && !c.m_Destroyed)
					list.Add(tc);
			return list.ToArray();
		}

		Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Scene.CollectInChildren(this, type, false, list, true);
			if (list.Count > 0)
				return list[0];
			return m_IsPlaceholder && activeInHierarchy ? GetComponent(type) : null;
		}

		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }

		public T[] GetComponentsInChildren<T>() where T : Component { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<Component> list = new List<Component>();
			Scene.CollectInChildren(this, typeof(T), includeInactive, list, false);
			T[] result = new T[list.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)list[i];
			return result;
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		/// <summary>The active object with this name, or at this path ("a/b/c"; a leading '/' means a root).</summary>
		public static GameObject Find(string name) { return Scene.FindByPath(name); }

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Scene.SendMessage(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}
	}
}
