using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out inactive copies of one prefab, making a new copy when all are in use.
/// </summary>
public class ObjectPooler : MonoBehaviour {

	public GameObject pooledObject;

	private List<GameObject> pooledObjects = new List<GameObject> ();

	public GameObject GetPooledObject () {
		foreach (GameObject go in pooledObjects) {
			if (!go.activeInHierarchy) {
				return go;
			}
		}
		GameObject obj = Instantiate (pooledObject);
		obj.SetActive (false);
		pooledObjects.Add (obj);
		return obj;
	}
}
