// The host's part, which Unity would do: the scene made in code (art and sound are blank placeholders),
// the run set going, and timed input fed to the stand-in's frame loop. The tests use it too.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

	/// <summary>
	/// One timed input: a key pressed at a frame or held from one frame to another, a click, the
	/// Cardboard button, or a swipe.
	/// </summary>
	public class Press {
		public string name;
		public KeyCode? key;
		public int from, to;
	}

	/// <summary>
	/// Makes a fresh scene with the given seed and starts the run, as a player's tap would.
	/// </summary>
	public static void build (int seed) {
		Engine.reset ();
		UnityEngine.Random.InitState (seed);
		Global.isPause = Global.isDeath = Global.isChangeRoad = false;
		Global.curRoad = Global.curCoin = Global.curGuild = 0;
		Global.camMove = Vector3.zero;

		// First in the scene, so that the swipe is read before the player's Update.
		GameObject game = new GameObject ("Game");
		game.AddComponent<SwipeManager> ();
		game.AddComponent<AudioSource> ();
		AudioManager audio = game.AddComponent<AudioManager> ();
		audio.power = new AudioClip { name = "power" };
		audio.diamond = new AudioClip { name = "diamond" };
		audio.hit = new AudioClip { name = "hit" };
		audio.death = new AudioClip { name = "death" };
		audio.jump = new AudioClip { name = "jump" };
		audio.slide = new AudioClip { name = "slide" };
		ObjectPoolerManager pools = game.AddComponent<ObjectPoolerManager> ();
		foreach (FieldInfo field in typeof (ObjectPoolerManager).GetFields ()) {
			if (field.FieldType == typeof (ObjectPooler)) {
				ObjectPooler pool = game.AddComponent<ObjectPooler> ();
				pool.pooledObject = prefab (field.Name.Replace ("Pooler", ""));
				field.SetValue (pools, pool);
			}
		}
		game.AddComponent<InitBG> ();

		GameObject player = new GameObject ("Player") { tag = "Player" };
		player.AddComponent<Animator> ();
		BoxCollider body = player.AddComponent<BoxCollider> ();
		body.center = new Vector3 (0, 0.4f, 0);
		body.size = new Vector3 (1, 1.6f, 0.4f);
		player.AddComponent<Rigidbody> ();
		player.AddComponent<PlayerMain> ();
		PlayerCollider hits = player.AddComponent<PlayerCollider> ();
		foreach (string part in new [] { "Model", "Shadow", "RunEffect", "MagnetEffect", "ShieldAEffect", "ShieldBEffect", "Camera", "Sounds" }) {
			child (player, part).SetActive (!part.StartsWith ("Magnet") && !part.StartsWith ("Shield"));
		}
		child (player.transform.GetChild (7).gameObject, "RunSound").AddComponent<AudioSource> ();

		GameObject canvas = new GameObject ("Canvas");
		hits.pnSaveMe = child (canvas, "pnSaveMe");
		hits.pnSaveMe.SetActive (false);
		child (child (hits.pnSaveMe, "Cost"), "CostText").AddComponent<Text> ();
		child (hits.pnSaveMe, "BestText").AddComponent<Text> ();
		child (hits.pnSaveMe, "DiamondText").AddComponent<Text> ();
		hits.pnTop = child (canvas, "pnTop");
		hits.btnPause = child (canvas, "btnPause");
		hits.btnPause.AddComponent<Image> ();
		hits.sPlay = new Sprite { name = "Play" };
		child (canvas, "pnPause").SetActive (false);
		GameObject guide = child (canvas, "pnGuild");
		guide.SetActive (false);
		child (guide, "Hand").SetActive (false);
		child (guide, "GuildText").AddComponent<Text> ();
		child (guide, "Arrow");

		Global.isStart = true;
	}

	// The pieces that the pools copy, each inactive as a prefab is.
	static GameObject prefab (string kind) {
		GameObject go = new GameObject (kind);
		go.SetActive (false);
		if (kind.StartsWith ("Road") || kind.StartsWith ("Bridge")) {
			// Road1 is the longer piece that leads from an offset bridge back to the centre line.
			float length = kind == "Road1" ? 11f : 7.5f, middle = kind == "Road1" ? -1.75f : 0f;
			go.tag = "Track";
			box (child (go, "Floor"), new Vector3 (0, 1, middle), new Vector3 (4, 2, length)).AddComponent<Disable> ();
			box (child (go, "FenceL"), new Vector3 (-2.2f, 1, middle), new Vector3 (0.2f, 2, length)).tag = "FenceL";
			box (child (go, "FenceR"), new Vector3 (2.2f, 1, middle), new Vector3 (0.2f, 2, length)).tag = "FenceR";
		} else if (kind == "Core") {
			// The turn is 2 units ahead along the junction's own z, on the new line.
			go.tag = "Core";
			box (go, new Vector3 (0, 1, 2), new Vector3 (1, 2, 1)).AddComponent<Core> ();
			go.AddComponent<Disable> ();
		} else if (kind == "Guild") {
			box (child (go, "Guild"), new Vector3 (0, 1, 0), new Vector3 (4, 2, 0.5f)).AddComponent<Disable> ().gameObject.tag = "Guild";
		} else if (kind == "Forest2") {
			// InitBG places it 2.4 to the side of the line and runs it 224 units toward -z.
			go.tag = "Track";
			box (child (go, "Floor"), new Vector3 (-2.4f, 1, -112), new Vector3 (4, 2, 224)).AddComponent<Disable> ();
			for (int i = 0; i < 8; i++) {
				child (go, "Tree").AddComponent<TreeGrass> ().transform.position = new Vector3 (i % 2 == 0 ? -6.4f : 1.6f, 0, -28 * i);
			}
		} else if (kind.StartsWith ("Obs")) {
			// Low ones are jumped over, high ones slid under; the floor box hides it once passed.
			bool high = kind == "ObsGrass2" || kind == "ObsForest3" || kind == "ObsForest5";
			go.tag = "Obstacles";
			box (go, new Vector3 (0, high ? 1.75f : -0.2f, 0), new Vector3 (4, high ? 2.5f : 1.6f, 0.5f));
			box (child (go, "Floor"), new Vector3 (0, 1, 0), new Vector3 (4, 6, 0.5f)).AddComponent<Disable> ();
		} else if (kind.StartsWith ("Power")) {
			string[] names = { "A_Crystal", "Maget", "ShieldA", "ShieldB" };
			GameObject power = box (child (go, names [kind [5] - '1']), new Vector3 (0, 0.5f, 0), new Vector3 (1, 1, 1));
			power.tag = "Power";
			power.AddComponent<DisablePower> ();
		} else if (kind == "Coin") {
			GameObject coin = box (child (go, "Diamond"), new Vector3 (0, 0.5f, 0), new Vector3 (0.5f, 0.5f, 0.5f));
			coin.tag = "Coin";
			coin.AddComponent<DisablePower> ();
			coin.AddComponent<Diamond> ();
		} else {
			go.AddComponent<AutoDisable> ().time = 1f;
		}
		return go;
	}

	static GameObject child (GameObject parent, string name) {
		GameObject go = new GameObject (name);
		go.transform.parent = parent.transform;
		return go;
	}

	static GameObject box (GameObject go, Vector3 center, Vector3 size) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.center = center;
		box.size = size;
		return go;
	}

	/// <summary>
	/// Reads NAME@SECONDS, or a key held as NAME@FROM-TO; null for a word it does not know.
	/// </summary>
	public static Press parse (string word) {
		string[] parts = word.Split ('@');
		string[] times = parts.Length == 2 ? parts [1].Split ('-') : new string[0];
		bool key = Enum.TryParse (parts [0], out KeyCode code) && !char.IsDigit (parts [0] [0]);
		bool other = parts [0] == "Click" || parts [0] == "Cardboard" || parts [0].StartsWith ("Swipe") && Enum.TryParse (parts [0].Substring (5), out Swipe way) && way != Swipe.None;
		if (!(key || other) || times.Length < 1 || times.Length > (key ? 2 : 1)
			|| !float.TryParse (times [0], NumberStyles.Float, CultureInfo.InvariantCulture, out float from)
			|| !float.TryParse (times [times.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float to)) {
			return null;
		}
		return new Press { name = parts [0], key = key ? code : null, from = Math.Max (1, (int)Math.Round (from * 60)), to = Math.Max (1, (int)Math.Round (to * 60)) };
	}

	/// <summary>
	/// Runs the given seconds of game time, 60 frames a second, feeding each frame its input.
	/// </summary>
	public static void play (float seconds, IEnumerable<Press> presses) {
		int end = Engine.frameCount + (int)Math.Round (seconds * 60);
		while (Engine.frameCount < end) {
			int n = Engine.frameCount + 1;
			Input.keys.Clear ();
			Cardboard.SDK.Triggered = false;
			foreach (Press p in presses) {
				if (p.key != null) {
					if (n >= p.from && n <= p.to) {
						Input.keys.Add (p.key.Value);
					}
					if (n == p.from) {
						Input.keysDown.Add (p.key.Value);
					}
				} else if (p.name == "Cardboard") {
					Cardboard.SDK.Triggered = n == p.from;
				} else if (n == p.from) {
					Input.mouseDown = true;
					Input.mousePosition = Vector3.zero;
				} else if (n == p.from + 1) {
					// A click ends where it began; a swipe is dragged 100 pixels its way.
					Input.mouseUp = true;
					Input.mousePosition = new Vector3 (p.name.Contains ("Left") ? -100 : p.name.Contains ("Right") ? 100 : 0, p.name.Contains ("Up") ? 100 : p.name.Contains ("Down") ? -100 : 0, 0);
				}
			}
			Engine.frame ();
		}
	}
}
