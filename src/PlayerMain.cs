/*
 * Moves the player along Global.camMove each frame in the current heading (0 along -z, 1 along -x,
 * 2 along +x) and turns keyboard, swipe, tap and Cardboard input into slides, jumps, turns and
 * sideways steps. Each action sets the Animator State integer and the BoxCollider centre, and
 * schedules resetAni through Invoke to restore running. Core triggers call changeVector to turn,
 * and fence triggers block sideways steps.
 */
using UnityEngine;

public class PlayerMain : MonoBehaviour {

	private int mStateVector;
	private Animator mAni;
	private bool isUpdateMove;

	private int stateTill;

	// Use this for initialization
	void Start () {
		isUpdateMove = true;
		mStateVector = 0;
		mAni = GetComponent<Animator> ();
		stateTill = 0;
	}

	/// <summary>
	/// Turning freezes forward motion until resetAni runs 0.75 seconds later, pinning the player to
	/// its current position. Returning to heading 0 plays the animation opposite to the side being
	/// left: from 2 it plays 1, otherwise 2.
	/// </summary>
	public void changeVector(int state){
		if (state == 1) {
			mAni.SetInteger ("State", state);
		} else if (state == 2) {
			mAni.SetInteger ("State", state);
		} else if (state == 0) {
			if (mStateVector == 2) {
				mAni.SetInteger ("State", 1);				
			} else {
				mAni.SetInteger ("State", 2);				
			}
		} 
		Invoke ("resetAni", 0.75f);

		isUpdateMove = false;
		mStateVector = state;
		Global.camMove = gameObject.transform.position;
	}

	// Update is called once per frame
	void Update () {
		if (Global.isStart && !Global.isPause) {
			if (isUpdateMove) {				
				updateMove ();
				action ();				
				// Distance grows at half of Global.speed per second.
				Global.curRoad += Time.deltaTime * Global.speed / 2;
			} else {
				transform.position = Global.camMove;
			}
		}
	}

	private void updateMove(){
		float speed = Time.smoothDeltaTime * Global.speed;
		if (mStateVector == 0) {
			transform.eulerAngles = new Vector3 (0, 180, 0);
			Global.camMove.z -= speed;
		} else if (mStateVector == 1) {
			transform.eulerAngles = new Vector3 (0, -90, 0);
			Global.camMove.x -= speed;
		} else if (mStateVector == 2) {
			transform.eulerAngles = new Vector3 (0, 90, 0);
			Global.camMove.x += speed;
		}
		transform.position = Global.camMove;
	}

	private void action(){		
		// Slide input is checked first, so a frame with both slide and jump input slides.
		if (Input.GetKeyDown (KeyCode.DownArrow) || SwipeManager.SwipeDirection == Swipe.Down || SwipeManager.SwipeDirection == Swipe.DownLeft || SwipeManager.SwipeDirection == Swipe.DownRight) {
			Slide ();
		} else {
			if (Input.GetMouseButtonDown (0) || Cardboard.SDK.Triggered || Input.GetKeyDown (KeyCode.UpArrow) || SwipeManager.SwipeDirection == Swipe.Up || SwipeManager.SwipeDirection == Swipe.UpLeft || SwipeManager.SwipeDirection == Swipe.UpRight) {
				Jump ();
			} else if (Input.GetKeyDown (KeyCode.A)) {
				// From heading 0, A turns to 2 and D to 1; from any other heading both return to
				// 0.
				stateTill = 0;
				if (mStateVector == 0) {
					changeVector (2);
				} else {
					changeVector (0);
				}
				stopRunning ();
			} else if (Input.GetKeyDown (KeyCode.D)) {
				stateTill = 0;
				if (mStateVector == 0) {
					changeVector (1);
				} else {
					changeVector (0);
				}
				stopRunning ();

			} else if (Input.GetKey (KeyCode.LeftArrow) && stateTill != 1) {
				stateTill = 0;
				// Sideways speed scales with device tilt; with no tilt reading it is a fixed 3
				// units a second. stateTill blocks the direction a fence presses on, and any
				// allowed step clears it.
				float speed = -Time.smoothDeltaTime * 20f * Input.acceleration.x;
				if (Input.acceleration.x == 0)
					speed = Time.smoothDeltaTime * 3f;
				if (mStateVector == 0) {
					Global.camMove.x += speed;
				} else if (mStateVector == 1) {
					Global.camMove.z -= speed;
				} else if (mStateVector == 2) {
					Global.camMove.z += speed;
				}
			} else if (Input.GetKey (KeyCode.RightArrow) && stateTill != 2) {
				stateTill = 0;
				float speed = Time.smoothDeltaTime * 20f * Input.acceleration.x;
				if (Input.acceleration.x == 0)
					speed = Time.smoothDeltaTime * 3f;
				if (mStateVector == 0) {
					Global.camMove.x -= speed;
				} else if (mStateVector == 1) {
					Global.camMove.z += speed;
				} else if (mStateVector == 2) {
					Global.camMove.z -= speed;
				}
			}
		}
	}
		
	private void resetAni(){
		// Skipped once dead, so the death pose and frozen position stay.
		if (!Global.isDeath) {			
			Global.camMove.y = 0;
			isUpdateMove = true;		
			Vector3 center = GetComponent<BoxCollider> ().center;
			// 0.4 is the running collider height; Jump raises it to 2 and Slide lowers it to -0.3.
			center.y = 0.4f;
			GetComponent<BoxCollider> ().center = center;
			if (!Global.isPause) {
				Running (0);
			}
		}
	}

	public void stopRunning(){
		transform.GetChild (7).GetChild (0).gameObject.SetActive (false);
	}

	public void Running(int state){
		if (state == 0) {
			mAni.SetInteger ("State", 0);
			transform.GetChild (2).gameObject.SetActive (true);
			// The child under child 7 is shown only when the MusicSound preference is 0.
			if (PlayerPrefs.GetInt ("MusicSound") == 0) {
				transform.GetChild (7).GetChild (0).gameObject.SetActive (true);
			}
		} else if (state == 1) {
			mAni.SetInteger ("State", -1);
			transform.GetChild (2).gameObject.SetActive (false);
			transform.GetChild (7).GetChild (0).gameObject.SetActive (false);
		}
	}

	public void Jump(){
		// Ignored while already jumping. CancelInvoke drops any pending resetAni, including one
		// from a turn, before a new one is scheduled after 1 second.
		if (mAni.GetInteger ("State") != 4) {
			CancelInvoke ();
			Vector3 center = GetComponent<BoxCollider> ().center;

			center.y = 2f;
			GetComponent<BoxCollider> ().center = center;

			mAni.Play ("RunJump_ToLeft_2",0,0f);
			mAni.SetInteger ("State", 4);
			Invoke ("resetAni", 1f);
			stopRunning ();
			AudioManager.Instance.PlayJump ();
		}
	}

	public void Slide(){
		if (mAni.GetInteger ("State") != 3) {	
			CancelInvoke ();
			// Lowers the path height by 0.5 until resetAni sets it back to 0.
			Global.camMove.y = -0.5f;
		    Vector3 center = GetComponent<BoxCollider> ().center;

			center.y = -0.3f;
			GetComponent<BoxCollider> ().center = center;	

			mAni.Play ("SprintSlide_ToRight_R_3",0,0f);
			mAni.SetInteger ("State", 3);
			Invoke ("resetAni", 1f);
			stopRunning ();
			AudioManager.Instance.PlaySlide ();
		}	
	}
				
	void OnTriggerStay(Collider col){
		// Fence sides are mapped through the heading: when turned, left and right swap, so
		// stateTill 1 blocks left steps and 2 blocks right steps.
		if (col.tag.Equals ("FenceL")) {
			if (mStateVector == 0) {
				stateTill = 2;
			} else {
				stateTill = 1;
			}
		} else if (col.tag.Equals ("FenceR")) {
			if (mStateVector == 0) {
				stateTill = 1;
			} else {
				stateTill = 2;
			}
		}
	}
}
