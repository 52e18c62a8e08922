/*
 * Xunit tests that drive whole frames through Scene.play and check the player, the Global values,
 * the pools and the saved values. Each test calls start, which points PlayerPrefs at a new
 * temporary file, builds the scene, runs one frame and hides the obstacles it laid; Dispose
 * deletes the file. Tests then put pooled pieces at chosen spots with place and advance game time
 * with play. The scene, Global and Input are static, so each start replaces what the last test
 * left.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the game through the example's scene; each test starts a fresh scene with its own saved values.
/// </summary>
public class GameTests : IDisposable {

	Transform player;
	static ObjectPoolerManager pools { get { return ObjectPoolerManager.Instance; } }

	// After the first frame, which lays the track, the opening's random obstacles are hidden, so that
	// only the test's own stand in the way.
	void start (int seed = 1) {
		// A new name on every start keeps saved values from passing between tests, or between the
		// two runs in one test.
		PlayerPrefs.path = Path.Combine (Path.GetTempPath (), "runner-test-" + Guid.NewGuid ());
		Scene.build (seed);
		player = GameObject.Find ("Player").transform;
		play (1f / 60);
		foreach (GameObject o in GameObject.FindGameObjectsWithTag ("Obstacles")) {
			o.SetActive (false);
		}
	}

	public void Dispose () {
		File.Delete (PlayerPrefs.path);
	}

	static void play (float seconds, params string[] inputs) {
		Scene.play (seconds, inputs.Select (Scene.parse).ToList ());
	}

	/// <summary>
	/// The position is set before SetActive, so the OnEnable that activation sends sees the placed
	/// spot.
	/// </summary>
	static GameObject place (ObjectPooler pool, float x, float z) {
		GameObject go = pool.GetPooledObject ();
		go.transform.position = new Vector3 (x, 0, z);
		go.SetActive (true);
		return go;
	}

	/// <summary>
	/// Only active roots tagged Track are counted: road, bridge and forest pieces.
	/// </summary>
	static int pieces () {
		return GameObject.FindGameObjectsWithTag ("Track").Length;
	}

	static string text (Transform t) {
		return t.GetComponent<Text> ().text;
	}

	[Fact]
	public void TheTrackIsLaidAtStartAndABatchMoreWhenABatchsLastPieceIsLeft () {
		start ();
		int laid = pieces ();
		Assert.True (laid > 12);
		play (1);
		Assert.Equal (laid, pieces ());
		play (3.5f);
		Assert.True (pieces () > laid);
	}

	[Fact]
	public void ThePlayerRunsAlongItsHeadingAndTheDistanceGrowsAtHalfTheSpeed () {
		start ();
		play (1);
		// Start's frame and 60 more make 61 frames at 10 units a second facing -z: 61 × 10 / 60 =
		// 61/6 along z, and half that run, 61/12.
		Assert.Equal (-61f / 6, player.position.z, 2);
		Assert.Equal (180, player.eulerAngles.y);
		Assert.Equal (61f / 12, Global.curRoad, 2);
	}

	[Theory]
	[InlineData ("UpArrow@0.5", 2f)]
	[InlineData ("Click@0.5", 2f)]
	[InlineData ("Cardboard@0.5", 2f)]
	[InlineData ("SwipeUpLeft@0.5", 2f)]
	[InlineData ("DownArrow@0.5", -0.3f)]
	[InlineData ("SwipeDown@0.5", -0.3f)]
	public void JumpAndSlideMoveThePlayersBoxForASecond (string input, float centre) {
		start ();
		play (1, input);
		// The press comes at frame 30 and this check at frame 61; play(0.6) reaches frame 97, over
		// a second after the press, so the box is back at the 0.4 that Scene.build set.
		Assert.Equal (centre, player.GetComponent<BoxCollider> ().center.y);
		play (0.6f);
		Assert.Equal (0.4f, player.GetComponent<BoxCollider> ().center.y);
	}

	[Theory]
	[InlineData (false, "UpArrow@0.3", false)]
	[InlineData (false, "DownArrow@0.3", true)]
	[InlineData (true, "DownArrow@0.3", false)]
	[InlineData (true, "UpArrow@0.3", true)]
	public void AJumpClearsALowObstacleAndASlideAHighOne (bool high, string input, bool dies) {
		start ();
		// At 10 units a second the player reaches z -8 about 0.8 s in, while the move begun at 0.3
		// s still lasts.
		place (high ? pools.ObsGrass2Pooler : pools.ObsGrass1Pooler, 0, -8);
		play (1.2f, input);
		Assert.Equal (dies, Global.isDeath);
	}

	[Fact]
	public void TheArrowsSteerUntilAFenceBlocksThatSide () {
		start ();
		play (0.5f, "LeftArrow@0.1-0.5");
		Assert.InRange (player.position.x, 1.2f, 1.3f);
		play (1, "LeftArrow@0.6-1.5");
		Assert.InRange (player.position.x, 1.6f, 1.8f);
		play (0.5f, "RightArrow@1.6-2");
		Assert.InRange (player.position.x, 0.4f, 0.6f);
	}

	[Fact]
	public void AJunctionTurnsThePlayerToTheHeadingInitBGGaveIt () {
		start ();
		Core core = GameObject.FindGameObjectsWithTag ("Core") [0].GetComponent<Core> ();
		play (8.5f);
		Assert.Equal (2, core.mStateVector);
		Assert.Equal (90, player.eulerAngles.y);
		Assert.True (player.position.x > 5);
	}

	[Theory]
	[InlineData ("A@0.1", 90f)]
	[InlineData ("D@0.1", -90f)]
	public void AAndDTurnByHand (string input, float heading) {
		start ();
		play (1, input);
		Assert.Equal (heading, player.eulerAngles.y);
	}

	// Coins are placed after the opening's coin lines are laid, so that the pool does not hand on the
	// test's coins while they are checked.
	[Fact]
	public void ACoinInThePathIsCollectedOnce () {
		start ();
		play (1);
		float z = player.position.z;
		// The player's box is 1 wide and a coin's 0.5, so they overlap only when x differs by
		// under 0.75: the coin at 0 is taken and the one at 1.5 is not.
		GameObject coin = place (pools.CoinPooler, 0, z - 3), aside = place (pools.CoinPooler, 1.5f, z - 3);
		play (0.5f);
		Assert.Equal (1, Global.curCoin);
		Assert.False (coin.activeSelf);
		Assert.True (aside.activeSelf);
	}

	[Fact]
	public void TheMagnetPullsInTheCoinsWithin10 () {
		start ();
		play (1);
		float z = player.position.z;
		place (pools.Power2Pooler, 0, z - 2);
		GameObject near = place (pools.CoinPooler, 1.5f, z - 8), far = place (pools.CoinPooler, 1.5f, z - 40);
		play (0.6f);
		Assert.False (near.activeSelf);
		Assert.True (far.activeSelf);
		// A second magnet during the first one's closing blink starts a fresh time.
		play (15);
		place (pools.Power2Pooler, player.position.x, player.position.z);
		play (3);
		// Child 3 is MagnetEffect, in the order Scene.build adds the player's parts.
		Assert.True (player.GetChild (3).gameObject.activeSelf);
	}

	[Fact]
	public void TheCrystalAddsTheTablesDiamondsForTheSavedLevel () {
		start ();
		// Set after start, so it goes to this test's file; level 2 gives s_diamond[2], 150.
		PlayerPrefs.SetInt (Global.PW_DIAMOND, 2);
		place (pools.Power1Pooler, 0, -3);
		play (0.5f);
		Assert.Equal (Global.s_diamond [2], Global.curCoin);
	}

	[Fact]
	public void ShieldATakesOneHitAndThenEnds () {
		start ();
		place (pools.Power3Pooler, 0, -2);
		place (pools.ObsGrass1Pooler, 0, -6);
		play (1);
		Assert.False (Global.isDeath);
		play (3.5f);
		// Child 4 is ShieldAEffect.
		Assert.False (player.GetChild (4).gameObject.activeSelf);
		place (pools.ObsGrass1Pooler, 0, player.position.z - 3);
		play (0.5f);
		Assert.True (Global.isDeath);
	}

	[Fact]
	public void ShieldBLetsThePlayerThroughObstacles () {
		start ();
		place (pools.Power4Pooler, 0, -2);
		place (pools.ObsGrass1Pooler, 0, -6);
		place (pools.ObsGrass2Pooler, 0, -9);
		play (1.5f);
		Assert.False (Global.isDeath);
		Assert.True (player.GetChild (5).gameObject.activeSelf);
	}

	[Fact]
	public void DeathSavesTheDiamondsAndOnlyABeatenBestAndDoublesTheSaveMeCost () {
		// subSaveMe is static and kept across runs, so it is cleared here; the second run's 2000
		// shows it kept the first run's cost.
		Global.subSaveMe = 0;
		start ();
		PlayerPrefs.SetInt (Global.BEST, 1000);
		PlayerPrefs.SetInt (Global.DIAMOND, 7);
		place (pools.CoinPooler, 0, -4);
		place (pools.ObsGrass1Pooler, 0, -8);
		play (1.5f);
		Assert.True (Global.isDeath);
		Assert.False (Global.isStart);
		Transform saveMe = GameObject.Find ("pnSaveMe").transform;
		Assert.Equal ("1000", text (saveMe.GetChild (0).GetChild (0)));
		Assert.Equal ("BEST: 1000m", text (saveMe.GetChild (1)));
		// The 7 saved plus the one coin taken before the obstacle.
		Assert.Equal ("DIAMOND: 8", text (saveMe.GetChild (2)));
		Assert.Equal (8, PlayerPrefs.GetInt (Global.DIAMOND));

		// A fresh file holds no best, so this run's distance is saved as the new best.
		start ();
		place (pools.ObsGrass1Pooler, 0, -8);
		play (1.5f);
		Assert.Equal ("2000", text (GameObject.Find ("pnSaveMe").transform.GetChild (0).GetChild (0)));
		Assert.Equal (3, PlayerPrefs.GetInt (Global.BEST));
	}

	[Fact]
	public void TheGuidePiecesStepThePanelAndTheLastSavesGuild () {
		start ();
		for (int i = 1; i <= 7; i++) {
			// Seven guide pieces 3 apart, one every 0.3 s at 10 units a second, one for each of
			// the seven entries in s_guild.
			place (pools.GuildPooler, 0, -3 * i);
		}
		// Canvas children in build order: pnSaveMe, pnTop, btnPause, pnPause, pnGuild; the panel's
		// child 1 is GuildText.
		Transform panel = GameObject.Find ("Canvas").transform.GetChild (4);
		play (0.4f);
		Assert.True (panel.gameObject.activeSelf);
		Assert.Equal (Global.s_guild [0], text (panel.GetChild (1)));
		play (2);
		Assert.Equal (Global.s_guild [6], text (panel.GetChild (1)));
		Assert.False (panel.gameObject.activeSelf);
		Assert.Equal (1, PlayerPrefs.GetInt (Global.GUILD));
	}

	[Fact]
	public void APassedPieceHides5sAfterThePlayerLeavesItButNotAfterDeath () {
		start ();
		// The opening pieces are those laid at z 0.
		GameObject[] opening = GameObject.FindGameObjectsWithTag ("Track").Where (g => g.transform.position.z == 0).ToArray ();
		play (5);
		Assert.All (opening, g => Assert.True (g.activeSelf));
		play (0.6f);
		Assert.All (opening, g => Assert.False (g.activeSelf));

		start ();
		opening = GameObject.FindGameObjectsWithTag ("Track").Where (g => g.transform.position.z == 0).ToArray ();
		place (pools.ObsGrass1Pooler, 0, -6);
		play (6);
		Assert.All (opening, g => Assert.True (g.activeSelf));
	}

	[Fact]
	public void EffectsHideAfterTheirTimeAndPickupsAfter180s () {
		start ();
		place (pools.CoinPooler, 0, -3);
		GameObject aside = place (pools.CoinPooler, 1.5f, -3);
		// Dead early, so that the long wait has little to run.
		place (pools.ObsGrass1Pooler, 0, -6);
		play (0.4f);
		// The first active Fire1 effect, appearing 0.4 s in when the player hits the obstacle.
		GameObject fire = GameObject.Find ("Fire1");
		play (1);
		Assert.False (fire.activeSelf);
		// The elapsed time is 1/60 + 0.4 + 1 + 178, about 179.4 s, so the coin is still there; one
		// more second passes 180.
		play (178);
		Assert.True (aside.activeSelf);
		play (1);
		Assert.False (aside.activeSelf);
	}

	[Fact]
	public void EveryPowerIsPlacedOverManyBatches () {
		start ();
		// Setting isChangeRoad before each of 500 frames asks for a new batch every frame, about
		// 8.3 s of game time.
		for (int i = 0; i < 500; i++) {
			Global.isChangeRoad = true;
			play (1f / 60);
		}
		string[] placed = GameObject.FindGameObjectsWithTag ("Power").Select (g => g.name).ToArray ();
		int crystals = placed.Count (n => n == "A_Crystal"), magnets = placed.Count (n => n == "Maget");
		Assert.InRange (magnets, crystals / 2, crystals * 2);
		Assert.Contains ("ShieldA", placed);
		Assert.Contains ("ShieldB", placed);
	}

	[Fact]
	public void TheStartRefusesAWordItDoesNotKnow () {
		// The check returns 2 before Scene.build, so no scene is made.
		Assert.Equal (2, Program.Main (new [] { "3", "1", "Fly@1" }));
	}
}
