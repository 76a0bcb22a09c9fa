/*
 * Keeps reusable copies of poolObject: Start makes five inactive ones, and getPoolObject hands out
 * the first inactive copy or adds a new one.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPooler : MonoBehaviour {

	public GameObject poolObject;
	private int poolAmount;
	private List<GameObject> listPools;

	void Start () {
		poolAmount = 5;
		listPools = new List<GameObject> ();
		for (int i = 0; i < poolAmount; i++) {
			GameObject pool = Instantiate (poolObject);
			pool.SetActive (false);
			listPools.Add (pool);
		}
	}

	/// <summary>
	/// The copy comes back inactive and unreserved, so two calls before activating it return the
	/// same object; deactivating it returns it to the pool.
	/// </summary>
	public GameObject getPoolObject() {
		for (int i = 0; i < listPools.Count; i++) {
			if (!listPools [i].activeInHierarchy) {
				return listPools [i];
			}
		}
		GameObject pool = Instantiate (poolObject);
		pool.SetActive (false);
		listPools.Add (pool);
		return pool;
	}

}
