/*
 * Builds the track ahead of the player from pooled pieces, keeping posLastRoad as the end of the
 * last placed piece and stateVector as the current heading. Start lays two opening pieces and
 * several batches; after that, each frame in which Global.isChangeRoad is set consumes the flag
 * and adds one batch. A batch is a run of two to five pieces of one kind, with optional obstacles,
 * power-ups and a coin run; changeVector may first insert a Core turn piece or a forest stretch
 * and change the heading. Every placement reads and advances posLastRoad, so the order of calls
 * decides the layout.
 */
using UnityEngine;
using System.Collections;

public class InitBG : MonoBehaviour {

	/// <summary>
	/// End point of the last placed piece; each standard piece steps it 7.5 units along the
	/// heading.
	/// </summary>
	private Vector3 posLastRoad;

	// Use this for initialization
	void Start () {
		stateVector = 0;
		Global.isChangeRoad = false;
		mGuildState = 1;
		initRoad();
	}

	/// <summary>
	/// Kind of piece for the next batch: 0 uses Road2, 1 uses Bridge1, 2 uses Bridge2 followed by
	/// one Road1 and one Road2.
	/// </summary>
	private int mRoadState;
	/// <summary>
	/// Heading: 0 moves along -z, 1 along -x, 2 along +x. It is also copied into each Core piece.
	/// </summary>
	private int stateVector;
	/// <summary>
	/// When 0, initGuild builds a fixed scripted sequence and intRandRoad adds no random obstacles;
	/// Start sets it to 1.
	/// </summary>
	private int mGuildState;
	private void initRoad(){
		
		GameObject go = ObjectPoolerManager.Instance.Road1Pooler.GetPooledObject();
		go.SetActive(true);
		posLastRoad = Vector3.zero;
		go.transform.position = posLastRoad;		

		// posLastRoad is reused as an Euler vector to turn the first piece 180 degrees, then reset
		// to zero before the second piece.
		posLastRoad.y = 180;
		go.transform.eulerAngles = posLastRoad;

		go = ObjectPoolerManager.Instance.Road2Pooler.GetPooledObject();
		go.SetActive(true);
		posLastRoad = Vector3.zero;
		go.transform.position = posLastRoad;

		initGuild();
	}

	private void initGuild(){

		for (int i = 0; i < 3; i++) {
			// The integer Random.Range excludes its maximum, so this gives only 0 or 1; in this
			// class mRoadState becomes 2 only in the scripted branch.
			mRoadState = Random.Range(0, 2);
			intRandRoad ();
		}

		// The random branch lets each of three batches be preceded by a possible turn. The other
		// branch places guild markers, fixed obstacles and a forced left turn and return, reusing
		// the offsets from changeVector.
		if (mGuildState != 0) {
			for (int i = 0; i < 3; i++) {
				changeVector ();
				intRandRoad ();
			}
		} else {
			initGuildGo ();
			intRandRoad ();
			intRandRoad ();

			intObstacles (1, posLastRoad);

			initGuildGo ();
			mRoadState = 1;
			for (int i = 0; i < 2; i++) {
				intRandRoad ();
			}
			intObstacles (3, posLastRoad);


			//Next Guild
			initGuildGo ();
			mRoadState = 0;
			for (int i = 0; i < 2; i++) {
				intRandRoad ();
			}
			mRoadState = 2;
			for (int i = 0; i < 2; i++) {
				intRandRoad ();
			}
			initGuildGo ();
			mRoadState = 1;
			intRandRoad ();

			// Same offsets as a left turn in changeVector, applied unconditionally.
			GameObject go = ObjectPoolerManager.Instance.CorePooler.GetPooledObject ();
			posLastRoad.z -= 7.5f;
			go.transform.position = posLastRoad;
			go.SetActive (true);
			stateVector = 1;
			posLastRoad.x -= 2f;
			go.transform.eulerAngles = new Vector3 (0, 180, 0);
			posLastRoad.z -= 2f;
			posLastRoad.x -= 0.25f;

			initGuildGo ();
			for (int i = 0; i < 3; i++) {
				intRandRoad ();
			}

			// Same offsets as returning from a left turn in changeVector.
			go = ObjectPoolerManager.Instance.CorePooler.GetPooledObject ();
			posLastRoad.z -= 7.5f;
			go.transform.position = posLastRoad;
			go.SetActive (true);
			posLastRoad.z += 6f;
			posLastRoad.x -= 2f;
			posLastRoad.z -= 0.5f;
			go.transform.eulerAngles = Vector3.zero;
			go.transform.position = posLastRoad;
			posLastRoad.z += 7.5f;
			stateVector = 0;
			intRandRoad ();

			initGuildGo ();
			for (int i = 0; i < 2; i++) {
				intRandRoad ();
			}
			initGuildGo ();
		}
	}

	private void initGuildGo(){
		GameObject go = ObjectPoolerManager.Instance.GuildPooler.GetPooledObject ();
		go.transform.position = posLastRoad;
		go.SetActive (true);	
	}

	// Update is called once per frame
	void Update () {
		// The flag is cleared before building, so each set produces exactly one batch.
		if (Global.isChangeRoad) {
			Global.isChangeRoad = false;
			changeVector ();
			intRandRoad ();
		}
	}

	private void changeVector(){
		// One call in four inserts a turn point; the rest only re-roll the piece kind. Example
		// from heading 0 with posLastRoad (0,0,-30): the Core goes at z -37.5, a left turn moves
		// posLastRoad to (-2.25,0,-39.5), and later pieces step x by -7.5.
		if (Random.Range(0, 4) == 0) {
			
			mRoadState = Random.Range(0, 2);

			GameObject go = ObjectPoolerManager.Instance.CorePooler.GetPooledObject ();
			posLastRoad.z -= 7.5f;
			go.transform.position = posLastRoad;
			go.SetActive (true);
			if (stateVector == 0) {
				if (Random.Range(0, 3) == 0) {
					// A third of straight-heading turn points become a forest stretch instead; the
					// Core piece is hidden again and the heading stays 0.
					initForest ();
					go.SetActive (false);
				} else {
					if (Random.Range(0, 2) == 1) {
						stateVector = 1;
						posLastRoad.x -= 2f;
						go.transform.eulerAngles = new Vector3 (0, 180, 0);
						posLastRoad.z -= 2f;
						posLastRoad.x -= 0.25f;
					} else {
						stateVector = 2;
						posLastRoad.z -= 2f;
						posLastRoad.x += 2f;
						go.transform.position = posLastRoad;
						go.transform.eulerAngles = new Vector3 (0, -90, 0);
						posLastRoad.z += 0.25f;
					}
				}
			} else if (stateVector != 0) {
				// Returning to heading 0 from either side; the offsets put the Core at the corner
				// and move posLastRoad onto the new straight.
				posLastRoad.z += 6f;
				if (stateVector == 1) {
					posLastRoad.x -= 2f;
					posLastRoad.z -= 0.5f;
					go.transform.eulerAngles = Vector3.zero;
					go.transform.position = posLastRoad;
					posLastRoad.z += 7.5f;

				} else if (stateVector == 2) {
					posLastRoad.z += 1.5f;
					go.transform.eulerAngles = new Vector3 (0, 90, 0);
					go.transform.position = posLastRoad;
					posLastRoad.x += 2f;
					posLastRoad.z += 5.5f;
				}
				stateVector = 0;
			}
			// The Core keeps the heading its trigger passes to PlayerMain.changeVector when the
			// player enters it.
			go.GetComponent<Core> ().mStateVector = stateVector;

		} else {
			mRoadState = Random.Range(0, 2);
		}
	}

	private void intRandRoad(){
		GameObject go = null;

		// 2 to 5 pieces, since the integer maximum is excluded.
		int count = Random.Range (2, 6);

		switch (mRoadState) {
		case 0:
			for (int i = 0; i < count; i++) {
				go = ObjectPoolerManager.Instance.Road2Pooler.GetPooledObject ();

				if (stateVector == 0) {
					posLastRoad.z -= 7.5f;
					go.transform.eulerAngles = Vector3.zero;
				} else if (stateVector == 1) {
					posLastRoad.x -= 7.5f;
					go.transform.eulerAngles = new Vector3 (0, -90, 0);
				} else if (stateVector == 2) {
					posLastRoad.x += 7.5f;
					go.transform.eulerAngles = new Vector3 (0, 90, 0);
				}
					
				go.transform.position = posLastRoad;
				go.SetActive (true);

			}
			// Only batches longer than two pieces get an obstacle, of type 1 to 3, at the batch
			// end.
			if (count > 2) {
				if (mGuildState != 0) {
					intObstacles (Random.Range (1, 4), posLastRoad);
				}
			}
			break;
		case 1:
			for (int i = 0; i < count; i++) {
				go = ObjectPoolerManager.Instance.Bridge1Pooler.GetPooledObject ();
				if (stateVector == 0) {
					posLastRoad.z -= 7.5f;
					go.transform.eulerAngles = Vector3.zero;
				} else if (stateVector == 1) {
					posLastRoad.x -= 7.5f;
					go.transform.eulerAngles = new Vector3 (0, -90, 0);
				} else if (stateVector == 2) {
					posLastRoad.x += 7.5f;
					go.transform.eulerAngles = new Vector3 (0, 90, 0);
				}
					
				go.transform.position = posLastRoad;
				go.SetActive (true);
			}
			if (count > 2) {
				if (mGuildState != 0) {
					intObstacles (Random.Range (1, 4), posLastRoad);
				}
			}
			break;
		case 2:
			// One side is chosen per batch, so every Bridge2 piece sits 1.09 units off the centre
			// line on that side: along x when heading 0, along z when turned.
			bool side = false;
			if (Random.Range (0, 2) == 0) {
				side = true;
			}
			for (int i = 0; i < count; i++) {
				go = ObjectPoolerManager.Instance.Bridge2Pooler.GetPooledObject ();

				if (stateVector == 0) {
					posLastRoad.z -= 7.5f;
					go.transform.eulerAngles = Vector3.zero;
				} else if (stateVector == 1) {
					posLastRoad.x -= 7.5f;
					go.transform.eulerAngles = new Vector3 (0, -90, 0);
				} else if (stateVector == 2) {
					posLastRoad.x += 7.5f;
					go.transform.eulerAngles = new Vector3 (0, 90, 0);
				}
					
				go.transform.position = posLastRoad;

				Vector3 v3 = go.transform.position;
				if (stateVector == 0) {
					if (side) {
						v3.x += 1.09f;
					} else {
						v3.x -= 1.09f;
					}
				} else {
					if (side) {
						v3.z += 1.09f;
					} else {
						v3.z -= 1.09f;
					}
				}
				go.transform.position = v3;
				go.SetActive (true);
			}

			// Heading 0: Road1 is set 11 units on, then posLastRoad moves back 7.5, a net 3.5;
			// turned headings advance 3.25.
			go = ObjectPoolerManager.Instance.Road1Pooler.GetPooledObject ();
			go.SetActive (true);
			if (stateVector == 0) {
				posLastRoad.z -= 11f;

				go.transform.position = posLastRoad;
				go.transform.eulerAngles = new Vector3 (0, 180, 0);

				posLastRoad.z += 7.5f;
			} else if (stateVector == 1) {
				posLastRoad.x -= 3.25f;

				go.transform.position = posLastRoad;
				go.transform.eulerAngles = new Vector3 (0, -90, 0);
			} else if (stateVector == 2) {
				posLastRoad.x += 3.25f;

				go.transform.position = posLastRoad;
				go.transform.eulerAngles = new Vector3 (0, 90, 0);
			}
				
			go = ObjectPoolerManager.Instance.Road2Pooler.GetPooledObject ();
			if (stateVector == 0) {
				posLastRoad.z -= 7.5f;
				go.transform.eulerAngles = Vector3.zero;
			} else if (stateVector == 1) {
				posLastRoad.x -= 7.5f;
				go.transform.eulerAngles = new Vector3 (0, -90, 0);
			} else if (stateVector == 2) {
				posLastRoad.x += 7.5f;
				go.transform.eulerAngles = new Vector3 (0, 90, 0);
			}
				
			go.transform.position = posLastRoad;			
			go.SetActive (true);
			break;
		}
			
		// mRoadState must be 0, 1 or 2 here, or go is still null when the last piece's first child
		// has its Disable.mIsChange set.
		intPower ();

		go.transform.GetChild (0).GetComponent<Disable> ().mIsChange = true;
	}

	private void initForest(){
		posLastRoad.x += 2.4f;
		intObstaclesForest ();

		GameObject go = ObjectPoolerManager.Instance.Forest2Pooler.GetPooledObject ();
		go.transform.position = posLastRoad;
		go.SetActive (true);
		// Skips the forest span: 10 × 21 + 14 = 224 units, less the 7.5 added back, a net 216.5
		// along -z; the 21 obstacle slots cover 210 of it.
		posLastRoad.z -= 10f * 21 + 14;
		posLastRoad.x -= 2.4f;
	
		posLastRoad.z += 7.5f;
	}



	private void intObstaclesForest(){		
		Vector3 pos = posLastRoad;				
		// Undoes the 2.4 shift from initForest, so the slots follow the original line.
		pos.x = posLastRoad.x - 2.4f;
		for (int i = 0; i < 21; i++) {
			pos.z -= 10f;

			// Each of the 21 slots, 10 units apart, has a 1-in-3 chance of a forest obstacle of
			// type 4 to 10, and half of those also get a coin run.
			if (Random.Range(0, 3) == 0) {
				intObstacles (Random.Range (4, 11), pos);
				if (Random.Range (0, 2) == 0) {					
					StartCoroutine (intCoin (pos, stateVector));
				}
			}
		}
	}

	private void intObstacles(int state, Vector3 pos){		
		if (stateVector == 0) {
			// Moves the obstacle 5 units back from pos, toward where the batch began.
			pos.z += 5f;
		} else if (stateVector == 1) {
			pos.x += 5f;
		} else if (stateVector == 2) {
			pos.x -= 5f;
		}
		GameObject go = null;
		// state must be 1 to 10, or go stays null.
		switch (state) {
		case 1:
			go = ObjectPoolerManager.Instance.ObsGrass1Pooler.GetPooledObject ();
			break;
		case 2:
			go = ObjectPoolerManager.Instance.ObsGrass2Pooler.GetPooledObject ();
			break;
		case 3:
			go = ObjectPoolerManager.Instance.ObsGrass1Pooler.GetPooledObject ();
			break;
		case 4:
			go = ObjectPoolerManager.Instance.ObsForest1Pooler.GetPooledObject ();
			break;
		case 5:
			go = ObjectPoolerManager.Instance.ObsForest1Pooler.GetPooledObject ();
			break;
		case 6:
			go = ObjectPoolerManager.Instance.ObsForest3Pooler.GetPooledObject ();
			break;
		case 7:
			go = ObjectPoolerManager.Instance.ObsForest4Pooler.GetPooledObject ();
			break;
		case 8:
			go = ObjectPoolerManager.Instance.ObsForest5Pooler.GetPooledObject ();
			break;
		case 9:
			go = ObjectPoolerManager.Instance.ObsForest5Pooler.GetPooledObject ();
			break;
		case 10:
			go = ObjectPoolerManager.Instance.ObsForest7Pooler.GetPooledObject ();
			break;
		}
		go.transform.position = pos;
		// Both turned headings use the same -90 degree rotation.
		if (stateVector == 0) {
			go.transform.eulerAngles = Vector3.zero;
		} else {
			go.transform.eulerAngles = new Vector3 (0, -90, 0);
		}
		go.SetActive (true);
	}

	private void intPower(){	
		Vector3 pos = posLastRoad;
		if (stateVector == 0) {			
			pos.z -= 2f;
		} else if (stateVector == 1) {
			pos.x -= 2f;
		} else if (stateVector == 2) {
			pos.x += 2f;
		}

		// Power1, Power2 and Power3 each have a 1-in-50 chance per batch, and Power4 1 in 100. They
		// are placed 2 units past the batch end.
		if (Random.Range (0, 50) == 0) {
			GameObject go = ObjectPoolerManager.Instance.Power1Pooler.GetPooledObject ();
			go.transform.position = pos;
			go.SetActive (true);
		}
		if (Random.Range (0, 50) == 0) {
			GameObject go = ObjectPoolerManager.Instance.Power2Pooler.GetPooledObject ();
			go.transform.position = pos;
			go.SetActive (true);
		}
		if (Random.Range (0, 50) == 0) {
			GameObject go = ObjectPoolerManager.Instance.Power3Pooler.GetPooledObject ();
			go.transform.position = pos;
			go.SetActive (true);
		}
		if (Random.Range (0, 100) == 0) {
			GameObject go = ObjectPoolerManager.Instance.Power4Pooler.GetPooledObject ();
			go.transform.position = pos;
			go.SetActive (true);
		}
		// Coins start at the batch end itself, not at the power-up spot.
		StartCoroutine (intCoin (posLastRoad, stateVector));
	}


	/// <summary>
	/// pos and state are copies, so a later turn does not bend a run in progress. It lays 10 coins
	/// 2 units apart along the heading, one every 0.1 seconds, after a sideways offset between -1.5
	/// and 1.5.
	/// </summary>
	private IEnumerator intCoin(Vector3 pos, int state){
		if (state == 0) {
			pos.x += Random.Range (-1.5f, 1.5f);
		} else if (state == 1 || state == 2) {
			pos.z -= Random.Range (-1.5f, 1.5f);
		}

		for (int i = 0; i < 10; i++) {
			GameObject go = ObjectPoolerManager.Instance.CoinPooler.GetPooledObject ();
			if (state == 0) {
				pos.z -= 2f;			
			} else if (state == 1) {
				pos.x -= 2f;
			} else if (state == 2) {
				pos.x += 2f;
			}			            
			go.transform.position = pos;
			go.SetActive (true);
			yield return new WaitForSeconds (0.1f);
		}
	} 
}
