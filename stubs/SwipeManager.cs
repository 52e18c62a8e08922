// A stand-in for the outside swipe detector, not its own code: each frame it sets SwipeDirection from
// a pointer drag read through Input, the direction from press to release in eight ways, or None.
using System;
using UnityEngine;

public enum Swipe { None, Up, Down, Left, Right, UpLeft, UpRight, DownLeft, DownRight }

public class SwipeManager : MonoBehaviour {

	public static Swipe SwipeDirection;
	// The shortest drag, in pixels, that counts as a swipe.
	private const float MIN_SWIPE = 50f;

	private Vector3 mPress;
	private static readonly Swipe[] sWays = { Swipe.Right, Swipe.UpRight, Swipe.Up, Swipe.UpLeft, Swipe.Left, Swipe.DownLeft, Swipe.Down, Swipe.DownRight };

	void Update () {
		SwipeDirection = Swipe.None;
		if (Input.GetMouseButtonDown (0)) {
			mPress = Input.mousePosition;
		}
		if (Input.GetMouseButtonUp (0)) {
			Vector3 drag = Input.mousePosition - mPress;
			if (Math.Sqrt (drag.x * drag.x + drag.y * drag.y) >= MIN_SWIPE) {
				int way = (int)Math.Round (Math.Atan2 (drag.y, drag.x) / (Math.PI / 4));
				SwipeDirection = sWays [(way + 8) % 8];
			}
		}
	}
}
