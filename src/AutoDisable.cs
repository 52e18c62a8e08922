using UnityEngine;

public class AutoDisable : MonoBehaviour {

	public float time;

	/// <summary>
	/// Pooled objects restart the timer on every enable and hide themselves after time seconds.
	/// </summary>
	void OnEnable(){
		Invoke ("disable", time);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void disable(){
		CancelInvoke ();
		gameObject.SetActive (false);
	}
}
