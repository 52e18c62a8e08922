using UnityEngine;

public class TreeGrass : MonoBehaviour {	

	/// <summary>
	/// Half of the pooled instances hide themselves on each enable; the rest get a whole-degree yaw
	/// from 0 to 359.
	/// </summary>
	void OnEnable(){
		if (Random.Range (0, 2) == 0) {
			gameObject.SetActive (false);
		} else {
			Vector3 v3 = Vector3.zero;
			v3.y = Random.Range (0, 360);
			transform.eulerAngles = v3;
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
