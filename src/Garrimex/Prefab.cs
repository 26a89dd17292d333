/*
 * Keeps one prefab and a stack of deactivated instances. GetObject reactivates the most recently
 * returned instance or instantiates a new one, ReturnObject deactivates an instance and stacks it,
 * and Delete destroys the pooled instances and drops the prefab.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Garrimex
{
	//--------------------------------------//
	// プレハブと、そのインスタンスの使い回し
	//--------------------------------------//
	public class Prefab
	{
		GameObject prefab_;
		readonly Stack<GameObject> pool_ = new Stack<GameObject>();

		public static Prefab Create()
		{
			return new Prefab();
		}

		public static Prefab Create(GameObject go)
		{
			var prefab = new Prefab();
			prefab.SetPrefab(go);
			return prefab;
		}

		public void SetPrefab(GameObject go)
		{
			prefab_ = go;
		}

		public bool Ready { get { return prefab_ != null; } }

		public GameObject Object { get { return prefab_; } }

		public GameObject GetObject()
		{
			while (pool_.Count > 0) {
				var go = pool_.Pop();
				// An instance destroyed while it sat in the pool tests false and is skipped.
				if (go) {
					go.SetActive(true);
					return go;
				}
			}
			return UnityEngine.Object.Instantiate(prefab_);
		}

		public void ReturnObject(GameObject go)
		{
			go.SetActive(false);
			pool_.Push(go);
		}

		public void Delete()
		{
			while (pool_.Count > 0) {
				// Only pooled instances are destroyed; instances still handed out are left alone.
				UnityEx.Delete(pool_.Pop());
			}
			prefab_ = null;
		}
	}
}
