/*
 * Keeps one stack of spare instances per Resources path. CreateObject loads the prefab the first
 * time a path is requested, and reuses the most recently returned instance before instantiating a
 * new one. RemoveObject deactivates an object and stacks it under the same path, or destroys it
 * when that path has no pool. Clear forgets all pools without destroying the stacked objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

class ObjectPoolManager
{
	class Pool
	{
		readonly UnityEngine.Object _prefab;
		readonly Stack<GameObject> _stack = new Stack<GameObject>();

		public Pool(UnityEngine.Object prefab)
		{
			_prefab = prefab;
		}

		public void RemoveObject(GameObject obj)
		{
			// Only the active flag is reset; name, parent and other state stay as the last user
			// left them.
			obj.SetActiveRecursively(false);
			_stack.Push(obj);
		}

		public GameObject GetObject()
		{
			GameObject obj;
			if (_stack.Count > 0)
			{
				obj = _stack.Pop();
				obj.SetActiveRecursively(true);
			}
			else
			{
				obj = GameObject.Instantiate(_prefab) as GameObject;
			}
			return obj;
		}
	}

	readonly Dictionary<string, Pool> _pools = new Dictionary<string, Pool>();

	// Singleton
	static volatile ObjectPoolManager _instance;
	static readonly object Lock = new object();

	ObjectPoolManager()
	{
	}

	static ObjectPoolManager()
	{
	}

	public static ObjectPoolManager Instance
	{
		get
		{
			if (_instance == null)
			{
				lock (Lock)
				{
					if (_instance == null)
					{
						_instance = new ObjectPoolManager();
					}
				}
			}

			return _instance;
		}
	}

	public GameObject CreateObject(string prefabName)
	{
		if (!_pools.ContainsKey(prefabName))
			_pools[prefabName] = new Pool(Resources.Load(prefabName));

		return _pools[prefabName].GetObject();
	}

	public void RemoveObject(string prefabName, GameObject o)
	{
		if (!_pools.ContainsKey(prefabName))
		{
			UnityEngine.GameObject.Destroy (o);
			return;
		}

		_pools[prefabName].RemoveObject(o);
	}

	public void Clear()
	{
		_pools.Clear();
	}
}
