using UnityEngine;

public class ValriroUtil {

	/// <summary>
	/// Every coin within radius of the position starts flying to the player.
	/// </summary>
	public static void useMaget (Vector3 position, float radius) {
		foreach (GameObject go in GameObject.FindGameObjectsWithTag ("Coin")) {
			if (Vector3.Distance (go.transform.position, position) <= radius) {
				go.GetComponent<Diamond> ().setMaget ();
			}
		}
	}
}
