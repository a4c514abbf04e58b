/*
 * Keeps inactive GameObjects in lists keyed by string so they can be reused instead of created
 * again. Return deactivates an object and appends it. Borrow takes the oldest entry and
 * reactivates it. Clear destroys everything. One lazily created shared instance holds all keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool  {

	private static GameObjectPool instance = null;
	public Dictionary<string, List<GameObject>> pool = 
		new Dictionary<string, List<GameObject>>();
	
	private GameObjectPool() {
		
	}
	
	public static GameObjectPool GetInstance() {
		if (instance == null) {
			instance = new GameObjectPool();
		}
		return instance;
	}
	
	public void Return(string key, GameObject obj) {
		obj.SetActive(false);
		
		if (!pool.ContainsKey(key)) pool.Add(key, new List<GameObject>());
		pool[key].Add(obj);
	}
	
	public GameObject Borrow(string key) {
		GameObject obj = null;
		
		// The head entry is removed even when it tests null (a destroyed Unity object compares
		// equal to null), so the caller gets null and must make a fresh object.
		if (pool.ContainsKey(key) && pool[key].Count>0) {
			if (pool[key][0] != null) {
				obj = pool[key][0];
				obj.SetActive(true);
			}
			pool[key].RemoveAt(0);
		}
		
		return obj;
	}
	
	public void Invalidate(string key, GameObject obj) {
		if (pool.ContainsKey(key)) pool[key].Remove(obj);
	}
	
	public void Clear() {
		foreach (List<GameObject> list in pool.Values) {
			foreach (GameObject obj in list) Object.Destroy(obj);
			list.Clear();
		}
		pool.Clear();
	}
}
