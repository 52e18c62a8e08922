// The start: plays the game headless from the command line and prints what happens.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

	const string USAGE = "usage: SECONDS [SEED] [INPUT@TIME ...]\n"
		+ "  INPUT: UpArrow DownArrow LeftArrow RightArrow A D (a key also held as KEY@FROM-TO), Click, Cardboard,\n"
		+ "         SwipeUp SwipeDown SwipeLeft SwipeRight SwipeUpLeft SwipeUpRight SwipeDownLeft SwipeDownRight\n"
		+ "  TIME: seconds of game time, such as 2.5";

	public static int Main (string[] args) {
		int seed = 0;
		// A second argument that parses as a whole number is the seed, and inputs start after it;
		// otherwise the seed stays 0 and inputs start at the second argument, so "10 7 A@1" uses
		// seed 7 and "10 A@1" seed 0.
		int first = args.Length > 1 && int.TryParse (args [1], out seed) ? 2 : 1;
		List<Scene.Press> presses = args.Skip (first).Select (Scene.parse).ToList ();
		// Scene.parse gives null for a word it rejects, so one bad input fails the whole command
		// with code 2.
		if (args.Length == 0 || !int.TryParse (args [0], out int seconds) || presses.Contains (null)) {
			Console.Error.WriteLine (USAGE);
			return 2;
		}

		Scene.build (seed);
		Transform player = GameObject.Find ("Player").transform;
		for (int s = 1; s <= seconds && !Global.isDeath; s++) {
			// Press times count from the scene's first frame, so the full list is passed every
			// second.
			Scene.play (1, presses);
			Console.WriteLine ($"{s,4}s  at {player.position}  heading {player.eulerAngles.y:0}  distance {(int)Global.curRoad}m  coins {Global.curCoin}  track pieces {GameObject.FindGameObjectsWithTag ("Track").Length}");
		}

		Console.WriteLine (Global.isDeath ? "the run ended at an obstacle" : "time up");
		// Find sees only active objects, and the panel starts hidden, so this prints only if the
		// run showed it.
		GameObject saveMe = GameObject.Find ("pnSaveMe");
		if (saveMe != null) {
			Console.WriteLine ("save me: " + saveMe.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text
				+ " | " + saveMe.transform.GetChild (1).GetComponent<Text> ().text + " | " + saveMe.transform.GetChild (2).GetComponent<Text> ().text);
		}
		Console.WriteLine ($"saved BEST {PlayerPrefs.GetInt (Global.BEST)}  DIAMOND {PlayerPrefs.GetInt (Global.DIAMOND)}");
		return 0;
	}
}
