using UnityEngine;

/// <summary>
/// The run's shared state, the saved-setting keys, and the tables read by a saved upgrade level.
/// </summary>
public static class Global {

	public static bool isStart;
	public static bool isPause;
	public static bool isDeath;
	public static bool isChangeRoad;
	// Run speed in units per second.
	public static float speed = 10f;
	// Distance run this game.
	public static float curRoad;
	public static int curCoin;
	// Cost of the save-me offer, set at each death.
	public static int subSaveMe;
	// The guide step reached, 0 to 6.
	public static int curGuild;
	// Where the player is held; PlayerMain moves it and places the player on it.
	public static Vector3 camMove;

	public const string DIAMOND = "DIAMOND";
	public const string BEST = "BEST";
	public const string GUILD = "GUILD";
	public const string PW_DIAMOND = "PW_DIAMOND";
	public const string PW_MARGET = "PW_MARGET";
	public const string PW_SHIELDA = "PW_SHIELDA";
	public const string PW_SHIELDB = "PW_SHIELDB";

	// Diamonds a crystal gives, by upgrade level.
	public static int[] s_diamond = { 50, 100, 150, 200, 250 };
	// Magnet and shield times in minutes (times 60 gives seconds), by upgrade level.
	public static float[] s_marget = { 0.25f, 0.33f, 0.5f, 0.75f, 1f };
	public static float[] s_shield_a = { 0.25f, 0.33f, 0.5f, 0.75f, 1f };
	public static float[] s_shield_b = { 0.25f, 0.33f, 0.5f, 0.75f, 1f };

	// The guide panel's text for each step.
	public static string[] s_guild = {
		"Tap or swipe up to jump",
		"Swipe down to slide",
		"Tilt or hold the arrows to steer",
		"Collect the diamonds",
		"The road turns: follow it",
		"Grab the crystal, magnet and shields",
		"Good luck!"
	};
}
