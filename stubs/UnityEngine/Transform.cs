// Stand-in for the Unity engine (not Unity itself): Transform hierarchy with local and world pose.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		Vector3 m_LocalPosition = Vector3.zero;
		Quaternion m_LocalRotation = Quaternion.identity;
		Vector3 m_LocalScale = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 m = Matrix4x4.TRS(m_LocalPosition, m_LocalRotation, m_LocalScale);
				return m_Parent == null ? m : m_Parent.localToWorldMatrix * m;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		/// <summary>Setting the parent keeps the world position, rotation and (as far as it can) scale.</summary>
		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value); }
		}

		void SetParent(Transform newParent)
		{
			if (ReferenceEquals(newParent, m_Parent))
				return;
			for (Transform t = newParent; t != null; t = t.m_Parent)
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("SetParent: a transform can't be its own ancestor");
					return;
				}
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = m_GameObject.activeInHierarchy;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null)
				newParent.m_Children.Add(this);
			position = wp;
			rotation = wr;
			if (newParent != null)
			{
				Vector3 ps = newParent.lossyScale;
				m_LocalScale = new Vector3(ps.x != 0f ? ws.x / ps.x : 0f, ps.y != 0f ? ws.y / ps.y : 0f, ps.z != 0f ? ws.z / ps.z : 0f);
			}
			else
				m_LocalScale = ws;
			bool nowActive = m_GameObject.activeInHierarchy;
			if (wasActive != nowActive)
				Scene.HierarchyActiveChanged(m_GameObject, nowActive);
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount { get { return m_Children.Count; } }
		public int GetChildCount() { return m_Children.Count; }
		/// <summary>
		/// An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException in
		/// this stub. Unity throws its own exception for a child index out of bounds.
		/// </summary>
		public Transform GetChild(int index) { return m_Children[index]; }

		/// <summary>The descendant at a path of child names separated by '/' (inactive ones too).</summary>
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform c in t.m_Children)
					if (c.m_GameObject.name == part && !c.m_Destroyed)
					{
						next = c;
						break;
					}
				// When no live child has that name and this object is a placeholder, the stub
				// creates a child with that name and continues along the path, so the lookup gives
				// null only below an object that is not a placeholder. Unity's Find gives null
				// whenever a child is missing.
				if (next == null && t.m_GameObject.m_IsPlaceholder)
					next = Scene.CreatePlaceholderChild(t.m_GameObject, part).transform;
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		/// <summary>Unity 4's old form: turns the transform about a world axis through its position, angle in radians.</summary>
		public void RotateAround(Vector3 axis, float angle)
		{
			rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis) * rotation;
		}

		public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
	}
}
