// Stand-in for the Unity engine (not Unity itself): Object (null after Destroy), Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		string m_Name;
		internal bool m_Destroyed;

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn)
				return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return other is Object o && this == o;
		}

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return (m_Name ?? "") + " (" + GetType().Name + ")"; }

		/// <summary>A copy of the object; for a GameObject or Component the whole hierarchy is cloned.</summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Scene.Clone(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Scene.Clone(original, t => { t.position = position; t.rotation = rotation; });
		}

		/// <summary>Destroys the object at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
				Scene.QueueDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				Scene.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (!IsNull(go))
				go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = Scene.FindAll(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		/// <summary>The active objects or components of that type.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			return Scene.FindAll(type, false);
		}

	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}
}
