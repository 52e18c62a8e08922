using UnityEngine;

public class DisablePower : MonoBehaviour {


	/// <summary>
	/// Times out after 180 seconds and hides the parent object, not this one.
	/// </summary>
	void OnEnable(){
		Invoke ("disable", 180);
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void disable(){
		CancelInvoke ();
		transform.parent.gameObject.SetActive (false);
	}
}
