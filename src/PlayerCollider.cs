/*
 * Reacts to trigger hits on the player: power pickups start timed effects, coins add to
 * Global.curCoin, and obstacles end the run unless a shield is active. Each timed effect shows a
 * child object and runs an Invoke timer whose handler starts a three-second blink; the effect's
 * flag clears only when the blink ends. Death stores totals in PlayerPrefs and fills the save-me
 * panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerCollider : MonoBehaviour {

	private bool isMaget;
	private bool isDefenseA;
	private bool isDefenseB;
	private bool isFalling;
	private bool isObstacle;
	/// <summary>
	/// Blink coroutines for the three timed effects, indexed 0 Maget, 1 ShieldA, 2 ShieldB,
	/// matching children 3, 4 and 5.
	/// </summary>
	private Coroutine[] mBlink = new Coroutine[3];

	public GameObject btnPause;
	public Sprite sPlay;

	public GameObject pnSaveMe;
	public GameObject pnTop;

	// Use this for initialization
	void Start () {
		isMaget = false;
		isDefenseA = false;
		isDefenseB = false;
		isFalling = false;
		isObstacle = false;
	}

	// Update is called once per frame
	void Update () {
		if (isMaget) {
			ValriroUtil.useMaget (transform.position, 10f);
		}
		if (isFalling) {
			Vector3 v3 = transform.position;
			v3.y -= 3f * Time.smoothDeltaTime;
			transform.position = v3;
			v3 = transform.eulerAngles;
			v3.y += 100f * Time.smoothDeltaTime;
			v3.z += 100f * Time.smoothDeltaTime;
			transform.eulerAngles = v3;
		} else {
			// After a fatal hit the player keeps spinning at 50 degrees a second.
			if (isObstacle) {
				Vector3 eulerAngle = transform.eulerAngles;
				eulerAngle.y += 50f * Time.smoothDeltaTime;
				transform.eulerAngles = eulerAngle;
			}
		}
	}

	void OnTriggerEnter(Collider col){
		if (col.tag.Equals ("Power")) {
			if (col.name.Equals ("A_Crystal")) {
				// The level saved under PW_DIAMOND indexes the reward table.
				Global.curCoin += Global.s_diamond [PlayerPrefs.GetInt (Global.PW_DIAMOND)];
			} else if (col.name.Equals ("Maget")) {				
				isMaget = true;
				transform.GetChild (3).gameObject.SetActive (true);
				CancelInvoke ("disableMaget");
				if (mBlink [0] != null) {
					StopCoroutine (mBlink [0]);
				}
				// The duration is 60 seconds times the table value for the saved level.
				// CancelInvoke restarts the timer on a repeat pickup, and a closing blink is stopped.
				Invoke ("disableMaget", 60f * Global.s_marget [PlayerPrefs.GetInt (Global.PW_MARGET)]);
			} else if (col.name.Equals ("ShieldA")) {				
				isDefenseA = true;
				transform.GetChild (4).gameObject.SetActive (true);
				CancelInvoke ("disableShieldA");
				if (mBlink [1] != null) {
					StopCoroutine (mBlink [1]);
				}
				Invoke ("disableShieldA", 60f * Global.s_shield_a [PlayerPrefs.GetInt (Global.PW_SHIELDA)]);
			} else if (col.name.Equals ("ShieldB")) {				
				isDefenseB = true;
				transform.GetChild (5).gameObject.SetActive (true);
				CancelInvoke ("disableShieldB");
				if (mBlink [2] != null) {
					StopCoroutine (mBlink [2]);
				}
				Invoke ("disableShieldB", 60f * Global.s_shield_b [PlayerPrefs.GetInt (Global.PW_SHIELDB)]);
			}

			AudioManager.Instance.PlayPower ();

			GameObject goFire = ObjectPoolerManager.Instance.Fire2Pooler.GetPooledObject ();
			goFire.SetActive (true);
			goFire.transform.position = col.transform.position;

			// The pickup is removed through its DisablePower, which hides its parent object.
			col.GetComponent<DisablePower> ().disable ();
		} else if (col.tag.Equals ("Coin")) {
			
			AudioManager.Instance.PlayDiamond ();

			GameObject goFire = ObjectPoolerManager.Instance.Fire1Pooler.GetPooledObject ();
			goFire.SetActive (true);
			Vector3 vector3Fire = transform.position;
			vector3Fire.y += 0.25f;
			goFire.transform.position = vector3Fire;

			Global.curCoin += 1;
			col.GetComponent<DisablePower> ().disable ();
		} else if (col.tag.Equals ("Obstacles")) {
			// ShieldA absorbs the hit but cuts its remaining time to 0.3 seconds, then blinks and
			// still protects until the blink ends. ShieldB absorbs hits without shortening.
			if (isDefenseA) {
				CancelInvoke ("disableShieldA");
				Invoke ("disableShieldA", 0.3f);
			} else {
				if (!isDefenseB) {
					// Global.isDeath keeps later hits from running setDeath again.
					if (!Global.isDeath) {
						AudioManager.Instance.PlayHit ();
						isObstacle = true;
						GetComponent<Animator> ().SetInteger ("State", 6);
						setDeath ();
					}
				}
			}
		}
	}

	private void disableMaget(){
		mBlink [0] = StartCoroutine (waitDisable (0, transform.GetChild (3).gameObject));
	}

	private void disableShieldA(){
		mBlink [1] = StartCoroutine (waitDisable (1, transform.GetChild (4).gameObject));
	}

	private void disableShieldB(){
		mBlink [2] = StartCoroutine (waitDisable (2, transform.GetChild (5).gameObject));
	}

	private IEnumerator waitDisable(int state, GameObject go){
		// 30 steps of 0.1 seconds toggle the object, starting hidden, so the blink lasts 3 seconds
		// and the flag stays true until it ends.
		int count = 30;
		bool isVisible = false;
		while (count > 0) {
			if (isVisible) {
				isVisible = false;
				go.SetActive (true);
			} else {
				isVisible = true;
				go.SetActive (false);
			}
			count--;
			yield return new WaitForSeconds (0.1f);
		}
		go.SetActive (false);
		if (state == 0) {
			isMaget = false;
		} else if (state == 1) {
			isDefenseA = false;
		} else if (state == 2) {
			isDefenseB = false;
		}
	}

	private void setDeath(){
		Ads.showBanner ();

		AudioManager.Instance.PlayDeath ();
		GetComponent<PlayerMain>().stopRunning();

		Global.isDeath = true;
		Global.isStart = false;		
		pnSaveMe.SetActive (true);
		btnPause.GetComponent<Image> ().sprite = sPlay;

		int diamond = PlayerPrefs.GetInt (Global.DIAMOND);
		int best = PlayerPrefs.GetInt (Global.BEST);
		diamond += Global.curCoin;
		PlayerPrefs.SetInt (Global.DIAMOND, diamond);
		// curRoad is truncated to whole metres before the compare.
		if (best < (int)Global.curRoad) {
			best = (int)Global.curRoad;
			PlayerPrefs.SetInt (Global.BEST, best);
		}

		// Save-me cost is 1000 the first time, then doubles on each death: 1000, 2000, 4000.
		if (Global.subSaveMe < 1000) {
			Global.subSaveMe = 1000;
		} else {
			Global.subSaveMe *= 2;
		}

		pnSaveMe.transform.GetChild (0).GetChild(0).GetComponent<Text> ().text = Global.subSaveMe + string.Empty;
		pnSaveMe.transform.GetChild (1).GetComponent<Text> ().text = "BEST: " + best + "m";
		pnSaveMe.transform.GetChild (2).GetComponent<Text> ().text = "DIAMOND: " + diamond;

		// When the GUILD preference is 0, hides the fifth child of the panel's parent.
		if (PlayerPrefs.GetInt (Global.GUILD) == 0) {
			pnSaveMe.transform.parent.GetChild (4).gameObject.SetActive (false);
		}

		pnTop.SetActive (false);
	}
}
