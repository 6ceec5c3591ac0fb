using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class Admob_Runner : MonoBehaviour {

	public string rewardedVideoId;

	RewardedVideo rewardedVideo;
	int numberVideo;

	void Start () {
		rewardedVideo = new RewardedVideo(rewardedVideoId);
		rewardedVideo.OnAdFailedToLoad += HandleFailedToLoad;
		rewardedVideo.OnAdRewarded += HandleRewarded;
		rewardedVideo.LoadAd();
	}

	/// <summary>
	/// The number tells the reward what the video was shown for; 0 is the game-over panel's
	/// second chance.
	/// </summary>
	public void ShowRewardedVideo (int number) {
		numberVideo = number;
		if (rewardedVideo.IsLoaded()) {
			rewardedVideo.Show();
		}
		else {
			rewardedVideo.LoadAd();
		}
	}

	void HandleFailedToLoad (object sender, AdFailedToLoadEventArgs args) {
		print(args.Message);
	}

	void HandleRewarded (object sender, EventArgs args) {
		if (numberVideo == 0) {
			FindObjectOfType<GameOverManager>().RewardedADS();
		}
	}
}
