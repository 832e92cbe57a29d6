// Stand-in for the Unity engine (not Unity itself): the scene's objects, messages, coroutines, invokes,
// destruction, cloning and placeholders. Internal; the host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static int creatingAsset;
		// while the host builds a scene (Engine.SceneBuilder): placeholders then get their widgets, as the scene holds them
		static int s_Building;
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<Object> s_Destroys = new List<Object>();
		static bool s_AnyDestroyed;
		internal static string pendingLevel;
		internal static AsyncOperation pendingLevelOp;

		const BindingFlags InstanceAll = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		sealed class InvokeEntry
		{
			public MonoBehaviour owner;
			public string name;
			public float time;
		}

		// ---------- registry ----------

		internal static void Register(GameObject go)
		{
			if (!go.m_IsAsset)
				s_Objects.Add(go);
		}

		internal static IEnumerable<GameObject> Objects()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed)
					yield return go;
		}

		internal static Object[] FindAll(Type type, bool firstOnly)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					list.Add(go);
				foreach (Component c in go.m_Components)
					if (type.IsInstanceOfType(c) && !c.m_Destroyed)
						list.Add(c);
				if (firstOnly && list.Count > 0)
					break;
			}
			return list.ToArray();
		}

		internal static GameObject FindByPath(string path)
		{
			bool rootOnly = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				Transform t = go.m_Transform.m_Parent;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					if (t == null || t.m_GameObject.name != parts[i])
						ok = false;
					else
						t = t.m_Parent;
				}
				if (ok && (!rootOnly || t == null))
					return go;
			}
			return null;
		}

		internal static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> list, bool firstOnly)
		{
			if (go.m_Destroyed || (!includeInactive && !go.m_ActiveSelf))
				return;
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
				{
					list.Add(c);
					if (firstOnly)
						return;
				}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
			{
				CollectInChildren(t.m_GameObject, type, includeInactive, list, firstOnly);
				if (firstOnly && list.Count > 0)
					return;
			}
		}

		// ---------- types and components ----------

		static readonly Dictionary<string, Type> s_TypeCache = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			if (s_TypeCache.TryGetValue(name, out Type found))
				return found;
			foreach (Assembly asm in AllAssemblies())
			{
				if (asm != typeof(Object).Assembly && !Array.Exists(asm.GetReferencedAssemblies(), r => r.Name == "UnityEngine"))
					continue;
				Type[] types;
				try { types = asm.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
					{
						s_TypeCache[name] = t;
						return t;
					}
			}
			s_TypeCache[name] = null;
			return null;
		}

		static bool s_ReferencesLoaded;

		/// <summary>The loaded assemblies, after loading every assembly they reference (a script class may not be touched yet).</summary>
		static Assembly[] AllAssemblies()
		{
			if (!s_ReferencesLoaded)
			{
				s_ReferencesLoaded = true;
				HashSet<string> seen = new HashSet<string>();
				Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
				while (queue.Count > 0)
				{
					Assembly a = queue.Dequeue();
					if (!seen.Add(a.FullName))
						continue;
					foreach (AssemblyName r in a.GetReferencedAssemblies())
						if (!seen.Contains(r.FullName))
							try { queue.Enqueue(Assembly.Load(r)); }
							catch (Exception) { }
				}
			}
			return AppDomain.CurrentDomain.GetAssemblies();
		}

		internal static bool CanCreate(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& !type.ContainsGenericParameters && type != typeof(Transform);
		}

		internal static bool IsStandIn(Type t)
		{
			return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
		}

		static Component CreateRaw(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is MonoBehaviour mb && !go.m_IsAsset)
				s_Behaviours.Add(mb);
			return c;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			return AddComponent(go, type, false);
		}

		/// <summary>onDemand: made by a lookup on a placeholder, where it stands for the component of a prefab's object.</summary>
		internal static Component AddComponent(GameObject go, Type type, bool onDemand)
		{
			if (Object.IsNull(go))
				return null;
			if (type == typeof(Transform))
				return go.m_Transform;
			if (!CanCreate(type))
			{
				Debug.LogError("AddComponent: can't add " + type.Name);
				return null;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (HasComponent(go, rc.m_Type) == null && CanCreate(rc.m_Type))
					AddComponent(go, rc.m_Type, onDemand);
			Component c;
			try
			{
				c = CreateRaw(go, type);
			}
			catch (Exception e)
			{
				Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				return null;
			}
			InitSerializedFields(c, 0);
			// placeholder widgets only for what the host builds or a prefab holds, none for what the game adds as it runs
			if (go.m_IsPlaceholder && (s_Building > 0 || onDemand && (go.m_IsAsset || go.m_IsInstance)))
				FillPlaceholderFields(c);
			if (!go.m_IsAsset && go.activeInHierarchy)
				BecameActive(c);
			return c;
		}

		static Component HasComponent(GameObject go, Type type)
		{
			foreach (Component c in go.m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			return null;
		}

		// Fields Unity would serialize: public or [SerializeField], not [NonSerialized], declared in the game's classes.
		static readonly Dictionary<Type, List<FieldInfo>> s_SerializedFields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> SerializedFields(Type type)
		{
			if (s_SerializedFields.TryGetValue(type, out List<FieldInfo> list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsStandIn(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(InstanceAll))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						list.Add(f);
			s_SerializedFields[type] = list;
			return list;
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
				&& t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		/// <summary>As Unity's serializer does: null strings, arrays, lists and serializable classes get empty values.</summary>
		static void InitSerializedFields(object obj, int depth)
		{
			if (depth > 3 || IsStandIn(obj.GetType()))
				return;
			List<FieldInfo> fields = obj is Component ? SerializedFields(obj.GetType()) : PlainFields(obj.GetType());
			foreach (FieldInfo f in fields)
			{
				if (f.GetValue(obj) != null)
					continue;
				Type ft = f.FieldType;
				try
				{
					if (ft == typeof(string))
						f.SetValue(obj, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1)
						f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
						f.SetValue(obj, Activator.CreateInstance(ft));
					else if (IsSerializableClass(ft))
					{
						object v = Activator.CreateInstance(ft);
						InitSerializedFields(v, depth + 1);
						f.SetValue(obj, v);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		static readonly Dictionary<Type, List<FieldInfo>> s_PlainFields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> PlainFields(Type type)
		{
			if (s_PlainFields.TryGetValue(type, out List<FieldInfo> list))
				return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(InstanceAll))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)))
						list.Add(f);
			s_PlainFields[type] = list;
			return list;
		}

		// ---------- placeholders ----------

		static int s_FillDepth;

		internal static GameObject CreatePlaceholder(string name, bool asAsset)
		{
			if (asAsset)
				creatingAsset++;
			try
			{
				GameObject go = new GameObject(name);
				go.m_IsPlaceholder = true;
				return go;
			}
			finally
			{
				if (asAsset)
					creatingAsset--;
			}
		}

		internal static GameObject CreatePlaceholderChild(GameObject parent, string name)
		{
			GameObject go = CreatePlaceholder(name, parent.m_IsAsset);
			go.m_Transform.m_Parent = parent.m_Transform;
			go.m_IsInstance = parent.m_IsInstance;
			parent.m_Transform.m_Children.Add(go.m_Transform);
			go.layer = parent.layer;
			return go;
		}

		/// <summary>A component made on a placeholder while a scene is built, or looked up on a prefab's placeholder, gets a
		/// placeholder child for each of its empty object fields, a few placeholder elements in an empty object array and
		/// one default element in an empty settings array.</summary>
		static void FillPlaceholderFields(Component c)
		{
			if (s_FillDepth >= 4 || IsStandIn(c.GetType()))
				return;
			s_FillDepth++;
			try
			{
				GameObject go = c.m_GameObject;
				foreach (FieldInfo f in SerializedFields(c.GetType()))
				{
					Type ft = f.FieldType;
					if (ft.IsArray && ft.GetArrayRank() == 1 && IsPlaceholderFieldType(ft.GetElementType()))
					{
						// an empty array of objects gets a few placeholder elements: name0, name1, ...
						Array a = f.GetValue(c) as Array;
						if (a != null && a.Length > 0)
							continue;
						a = Array.CreateInstance(ft.GetElementType(), PlaceholderArrayLength);
						for (int i = 0; i < a.Length; i++)
							a.SetValue(PlaceholderFieldValue(go, f.Name + i, ft.GetElementType()), i);
						f.SetValue(c, a);
						continue;
					}
					if (ft.IsArray && ft.GetArrayRank() == 1 && IsSerializableClass(ft.GetElementType()))
					{
						// an empty array of settings gets one element with its defaults
						Array a = f.GetValue(c) as Array;
						if (a != null && a.Length > 0)
							continue;
						a = Array.CreateInstance(ft.GetElementType(), 1);
						object e = Activator.CreateInstance(ft.GetElementType());
						InitSerializedFields(e, 1);
						a.SetValue(e, 0);
						f.SetValue(c, a);
						continue;
					}
					if (!IsPlaceholderFieldType(ft) || !Object.IsNull(f.GetValue(c) as Object))
						continue;
					object v = PlaceholderFieldValue(go, f.Name, ft);
					if (v != null)
						f.SetValue(c, v);
				}
			}
			finally
			{
				s_FillDepth--;
			}
		}

		const int PlaceholderArrayLength = 4;

		static bool IsPlaceholderFieldType(Type ft)
		{
			return ft == typeof(GameObject) || ft == typeof(Transform) || CanCreate(ft);
		}

		static object PlaceholderFieldValue(GameObject go, string name, Type ft)
		{
			GameObject child = null;
			foreach (Transform t in go.m_Transform.m_Children)
				if (t.m_GameObject.name == name)
				{
					child = t.m_GameObject;
					break;
				}
			if (child == null)
				child = CreatePlaceholderChild(go, name);
			return ft == typeof(GameObject) ? child : ft == typeof(Transform) ? child.m_Transform : (object)child.GetComponent(ft);
		}

		// ---------- activation ----------

		static void BecameActive(Component c)
		{
			(c as ParticleSystem)?.SetObjectActive(true);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.m_Destroyed)
				return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				CallMessage(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
		}

		static void BecameInactive(Component c)
		{
			(c as ParticleSystem)?.SetObjectActive(false);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
			StopCoroutines(mb, null);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
		{
			if (go.m_IsAsset || go.m_Destroyed)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (nowActive)
					BecameActive(c);
				else
					BecameInactive(c);
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf)
					HierarchyActiveChanged(t.m_GameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.m_GameObject == null || mb.m_GameObject.m_IsAsset || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy)
				return;
			if (mb.m_Enabled && !mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = true;
				CallMessage(mb, "OnEnable");
			}
			else if (!mb.m_Enabled && mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				CallMessage(mb, "OnDisable");
			}
		}

		// ---------- messages ----------

		static readonly Dictionary<(Type, string), MethodInfo[]> s_Methods = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] Methods(Type type, string name)
		{
			if (s_Methods.TryGetValue((type, name), out MethodInfo[] found))
				return found;
			List<MethodInfo> list = new List<MethodInfo>();
			// most derived first; a base method hidden or overridden by one of the same parameters is left out
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(InstanceAll))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters
						&& !list.Exists(o => SameParameters(o, m)))
						list.Add(m);
			found = list.ToArray();
			s_Methods[(type, name)] = found;
			return found;
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
			return pa.Length == pb.Length && (pa.Length == 0 || pa[0].ParameterType == pb[0].ParameterType);
		}

		static Action ResolveLoop(MonoBehaviour mb, string name)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
				if (m.GetParameters().Length == 0 && m.ReturnType == typeof(void))
					return (Action)m.CreateDelegate(typeof(Action), mb);
			return null;
		}

		/// <summary>Calls a method by name (with no argument, or with value); an IEnumerator result runs as a coroutine.</summary>
		internal static object CallMethod(Object target, string name, object value, bool returnEnumerator, out bool found)
		{
			found = false;
			MethodInfo zero = null, one = null;
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0)
					zero = zero ?? m;
				else if (value == null ? !ps[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(ps[0].ParameterType) != null : ps[0].ParameterType.IsInstanceOfType(value))
					one = one ?? m;
			}
			MethodInfo chosen = value != null ? one ?? zero : zero ?? one;
			if (chosen == null)
				return null;
			found = true;
			object result = null;
			try
			{
				result = chosen.Invoke(target, chosen.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			if (!returnEnumerator && result is IEnumerator en && target is MonoBehaviour mb)
				StartCoroutine(mb, en, null);
			return result;
		}

		static void CallMessage(MonoBehaviour mb, string name)
		{
			CallMethod(mb, name, null, false, out bool found);
		}

		internal static bool SendMessage(GameObject go, string name, object value)
		{
			if (go.m_Destroyed || !go.m_IsAsset && !go.activeInHierarchy)
				return false;
			bool any = false;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.m_Destroyed)
					continue;
				CallMethod(c, name, value, false, out bool found);
				any |= found;
			}
			return any;
		}

		// ---------- coroutines and invokes ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null)
				return null;
			if (owner.m_GameObject == null || !owner.m_GameObject.activeInHierarchy || owner.m_Destroyed)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, name = name };
			c.stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0)
				{
					c.done = true;
					return;
				}
				IEnumerator e = c.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Debug.LogException(ex);
					c.done = true;
					return;
				}
				if (c.done)
					return;
				if (!more)
				{
					c.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested)
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = y;
				c.yieldFrame = Time.frameCount;
				c.atEndOfFrame = y is WaitForEndOfFrame;
				if (y is WaitForSeconds ws)
					c.resumeAt = Time.time + ws.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine c)
		{
			switch (c.wait)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case WWW w: return w.isDone;
				case Coroutine other: return other.done;
				case AsyncOperation op: return op.isDone;
				case WaitForEndOfFrame _: return true;
				default: return Time.frameCount > c.yieldFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.done)
					continue;
				if (c.owner.m_Destroyed || c.owner.m_GameObject == null || !c.owner.m_GameObject.activeInHierarchy)
				{
					c.done = true;
					continue;
				}
				if (c.atEndOfFrame != endOfFrame || !Ready(c))
					continue;
				Advance(c);
			}
			s_Coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name)
		{
			foreach (Coroutine c in s_Coroutines)
				if (ReferenceEquals(c.owner, owner) && (name == null || c.name == name))
					c.done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, string name, float time)
		{
			s_Invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry i in s_Invokes.ToArray())
			{
				if (i.owner.m_Destroyed)
				{
					s_Invokes.Remove(i);
					continue;
				}
				if (Time.time < i.time)
					continue;
				s_Invokes.Remove(i);
				CallMethod(i.owner, i.name, null, false, out bool found);
				if (!found)
					Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---------- destruction ----------

		internal static void QueueDestroy(Object obj)
		{
			s_Destroys.Add(obj);
		}

		static void RunDestroys()
		{
			while (s_Destroys.Count > 0)
			{
				Object[] due = s_Destroys.ToArray();
				s_Destroys.Clear();
				foreach (Object o in due)
					DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			if (obj is GameObject go)
			{
				if (!go.m_IsAsset && go.activeInHierarchy)
					HierarchyActiveChanged(go, false);
				DestroyTree(go);
				Transform p = go.m_Transform.m_Parent;
				if (p != null)
					p.m_Children.Remove(go.m_Transform);
			}
			else if (obj is Transform t)
				Debug.LogError("Destroying the transform component of " + t.name + " is not permitted; destroy the GameObject instead.");
			else if (obj is Component c)
			{
				if (c.m_GameObject != null && c.m_GameObject.activeInHierarchy)
					BecameInactive(c);
				if (c is MonoBehaviour mb && mb.m_Awoken)
					CallMessage(mb, "OnDestroy");
				c.m_Destroyed = true;
				c.m_GameObject?.m_Components.Remove(c);
				s_AnyDestroyed = true;
			}
			else
				obj.m_Destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				DestroyTree(t.m_GameObject);
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
					CallMessage(mb, "OnDestroy");
				c.m_Destroyed = true;
			}
			go.m_Destroyed = true;
			s_AnyDestroyed = true;
		}

		static void Compact()
		{
			if (!s_AnyDestroyed)
				return;
			s_AnyDestroyed = false;
			s_Objects.RemoveAll(g => g.m_Destroyed);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
		}

		// ---------- cloning ----------

		internal static Object Clone(Object original, Action<Transform> place)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject root = original as GameObject ?? (original as Component)?.m_GameObject;
			if (root == null)
			{
				Object copy = original is Material m ? new Material(m) : original.ShallowCopy();
				copy.m_Destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			int saved = creatingAsset;
			creatingAsset = 0;
			GameObject clone;
			try
			{
				clone = CloneTree(root, null, map, pairs);
			}
			finally
			{
				creatingAsset = saved;
			}
			foreach (KeyValuePair<Component, Component> p in pairs)
				CopyComponent(p.Key, p.Value, map);
			clone.name = root.name + "(Clone)";
			place?.Invoke(clone.m_Transform);
			if (clone.activeInHierarchy)
				HierarchyActiveChanged(clone, true);
			return original is Component oc ? (Object)map[oc] : clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_IsPlaceholder = src.m_IsPlaceholder;
			go.m_IsInstance = true;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.m_Transform] = go.m_Transform;
			Transform t = go.m_Transform;
			t.m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(t);
			t.localPosition = src.m_Transform.localPosition;
			t.localRotation = src.m_Transform.localRotation;
			t.localScale = src.m_Transform.localScale;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
					continue;
				try
				{
					Component nc = CreateRaw(go, c.GetType());
					map[c] = nc;
					pairs.Add(new KeyValuePair<Component, Component>(c, nc));
				}
				catch (Exception e)
				{
					Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
				}
			}
			foreach (Transform child in src.m_Transform.m_Children)
				if (!child.m_Destroyed)
					CloneTree(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			if (src is Behaviour sb)
				((Behaviour)dst).m_Enabled = sb.m_Enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			{
				bool standIn = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(InstanceAll))
				{
					if (f.IsInitOnly && !standIn || f.IsNotSerialized)
						continue;
					if (!standIn && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
						continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					object v = f.GetValue(src);
					if (CopyValue(v, map, standIn, 0, out object copy))
						f.SetValue(dst, copy);
				}
			}
		}

		static bool CopyValue(object v, Dictionary<object, object> map, bool standIn, int depth, out object copy)
		{
			copy = v;
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum)
				return true;
			if (v is Object o)
			{
				if (map.TryGetValue(o, out object mapped))
					copy = mapped;
				return true;
			}
			Type type = v.GetType();
			if (type.IsValueType)
				return true;
			if (depth > 6)
				return standIn;
			if (v is Array a && a.Rank == 1)
			{
				Array na = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
				{
					CopyValue(a.GetValue(i), map, standIn, depth + 1, out object e);
					na.SetValue(e, i);
				}
				copy = na;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v)
				{
					CopyValue(e, map, standIn, depth + 1, out object ec);
					nl.Add(ec);
				}
				copy = nl;
				return true;
			}
			if (!standIn && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
			{
				object n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(InstanceAll))
						if (!f.IsNotSerialized)
						{
							CopyValue(f.GetValue(v), map, false, depth + 1, out object fc);
							f.SetValue(n, fc);
						}
				copy = n;
				return true;
			}
			return standIn;
		}

		// ---------- the frame ----------

		static void RunLoop(int which)
		{
			foreach (MonoBehaviour mb in s_Behaviours.ToArray())
			{
				if (mb.m_Destroyed || !mb.m_Started || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy)
					continue;
				if (!mb.m_LoopResolved)
				{
					mb.m_LoopResolved = true;
					mb.m_Update = ResolveLoop(mb, "Update");
					mb.m_LateUpdate = ResolveLoop(mb, "LateUpdate");
					mb.m_FixedUpdate = ResolveLoop(mb, "FixedUpdate");
				}
				Action a = which == 0 ? mb.m_FixedUpdate : which == 1 ? mb.m_Update : mb.m_LateUpdate;
				if (a == null)
					continue;
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
				{
					if (mb.m_Started || mb.m_Destroyed || !mb.m_Awoken || !mb.m_Enabled || !mb.m_GameObject.activeInHierarchy)
						continue;
					mb.m_Started = true;
					any = true;
					CallMessage(mb, "Start");
				}
				if (!any)
					break;
			}
		}

		internal static bool inFrame;

		internal static void Step(float dt)
		{
			bool quitting = Application.s_QuitRequested;
			inFrame = true;
			try
			{
				Frame(dt);
			}
			finally
			{
				inFrame = false;
			}
			if (!quitting && Application.s_QuitRequested)
				Broadcast("OnApplicationQuit", null);
		}

		static void Frame(float dt)
		{
			Time.Advance(dt);
			RunStarts();
			// FixedUpdate runs exactly once per frame here, whatever the frame's length. Unity
			// runs it zero or more times per frame, once for each fixedDeltaTime of elapsed time.
			RunLoop(0);
			RunLoop(1);
			RunInvokes();
			RunCoroutines(false);
			RunStarts();
			RunLoop(2);
			RunCoroutines(true);
			RunDestroys();
			if (pendingLevel != null)
				LoadLevelNow(pendingLevel);
			Compact();
			Input.EndFrame();
		}

		internal static void LoadLevelNow(string name)
		{
			pendingLevel = null;
			AsyncOperation op = pendingLevelOp;
			pendingLevelOp = null;
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy)
					DestroyNow(go);
			Compact();
			Application.s_LoadedLevelName = name;
			try
			{
				s_Building++;
				Engine.SceneBuilder?.Invoke(name);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			finally
			{
				s_Building--;
			}
			if (op != null)
			{
				// The operation finishes in one go once the scene builder returns, with progress
				// set straight to 1. Unity loads asynchronously across frames and reports progress
				// in between.
				op.isDone = true;
				op.progress = 1f;
			}
		}

		/// <summary>Ends every object (DontDestroyOnLoad ones too) and drops all scheduled work.</summary>
		internal static void Reset()
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
					DestroyNow(go);
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			pendingLevel = null;
			pendingLevelOp = null;
			Application.s_QuitRequested = false;
			Application.s_LoadedLevelName = "";
			Compact();
		}

		internal static void Broadcast(string name, object value)
		{
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.activeInHierarchy)
					SendMessage(go, name, value);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float resumeAt;
		internal int yieldFrame;
		internal bool atEndOfFrame, done;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;

		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool isDone;
		internal float progress;
	}
}
