// Stand-in for the Android side's video-ad bridge, which can't run here: it only says that a video
// ad was asked for.
using System;

public static class AndroidModel {
	public static void AdShowVideoAd () {
		Console.WriteLine("AndroidModel: a video ad was asked for");
	}
}
