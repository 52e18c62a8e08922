/*
 * Once setMaget is called, each frame moves the diamond toward the object named Player by Lerp at
 * 15 times smoothed frame time; enabling clears it.
 */
using UnityEngine;

public class Diamond : MonoBehaviour {

	GameObject player;

	private bool isMaget;

	void OnEnable(){
		isMaget = false;
	}

	public void setMaget(){
		if (!isMaget) {
			isMaget = true;
			player = GameObject.Find ("Player");
		}
	}

	// Update is called once per frame
	void Update () {
		if (isMaget) {			
			transform.position = Vector3.Lerp (transform.position, player.transform.position, 15f * Time.smoothDeltaTime);
		}
	}

	private void disable(){
		gameObject.SetActive (false);
	}
}
