// A stand-in for the Google Cardboard SDK, not the SDK itself: only the headset's button, which the
// host may press for a frame.
public class Cardboard {
	public static readonly Cardboard SDK = new Cardboard ();

	public bool Triggered;
}
