using UnityEngine;

public class Core : MonoBehaviour {

	public int mStateVector;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Sets the player's heading, then repeats it after 0.125 × deltaTime, about 2 ms at 60 fps.
	/// </summary>
	void OnTriggerEnter(Collider col){
		if (col.tag.Equals ("Player")) {
			changeVector ();
			Invoke("changeVector", 0.125f * Time.deltaTime);
		}
	}

	private void changeVector(){
		CancelInvoke ();
		GameObject go = GameObject.Find ("Player");
		go.GetComponent<PlayerMain> ().changeVector (mStateVector);
	}
}
