// Stand-in for the Google Mobile Ads SDK, which no registry here serves and whose ad service is not
// rebuilt: no ad is fetched or shown. It holds only what the game calls.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api {

	public class CustomNativeTemplateAd {
	}

	/// <summary>
	/// A rewarded video: it loads at once, or fails to load with no network; showing a loaded
	/// video gives its reward.
	/// </summary>
	public class RewardedVideo {
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdRewarded;

		readonly string adUnitId;
		bool loaded;

		public RewardedVideo (string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd () {
			loaded = Application.internetReachability != NetworkReachability.NotReachable;
			if (!loaded) {
				OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No network: the video " + adUnitId + " did not load" });
			}
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			if (loaded) {
				loaded = false;
				OnAdRewarded?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
