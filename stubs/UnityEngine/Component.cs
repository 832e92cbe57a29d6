// Stand-in for the Unity engine (not Unity itself): Component, Behaviour, MonoBehaviour (coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// Component lookups and SendMessage are forwarded to the owning GameObject, while enable
	/// changes, coroutines and Invoke go through Scene. A component without a GameObject gives a
	/// null transform in this stub, which cannot happen in Unity.
	/// </summary>
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject?.m_Transform; } }

		public override string name
		{
			get { return m_GameObject != null ? m_GameObject.name : base.name; }
			set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; }
		}

		public Renderer renderer { get { return m_GameObject.GetComponent<Renderer>(); } }
		public Collider collider { get { return m_GameObject.GetComponent<Collider>(); } }
		public ParticleSystem particleSystem { get { return m_GameObject.GetComponent<ParticleSystem>(); } }

		public T GetComponent<T>() where T : Component { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponents<T>() where T : Component { return m_GameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return m_GameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				Scene.EnabledChanged(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_OnEnableCalled;
		internal Action m_Update, m_LateUpdate, m_FixedUpdate;
		internal bool m_LoopResolved;

		public Coroutine StartCoroutine(IEnumerator routine) { return Scene.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			object r = Scene.CallMethod(this, methodName, null, true, out bool found);
			if (!found)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started: no such method on " + GetType().Name);
				return null;
			}
			IEnumerator e = r as IEnumerator;
			return e == null ? null : Scene.StartCoroutine(this, e, methodName);
		}

		/// <summary>Stops the coroutines of this behaviour that were started by this name.</summary>
		public void StopCoroutine(string methodName) { Scene.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { Scene.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Scene.AddInvoke(this, methodName, time); }
	}
}
