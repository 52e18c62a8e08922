// A stand-in for the ad service, not the service itself: it only writes that a banner was asked for.
public static class Ads {
	public static void showBanner () {
		System.Console.WriteLine ("ad: banner requested");
	}
}
