// Stands in for the Google Mobile Ads (AdMob) SDK (GoogleMobileAds.Api): ads load a frame after the request and show over a frame.
using System;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build () {
				return new AdRequest();
			}
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class Reward : EventArgs {
		public string Type { get; set; }
		public double Amount { get; set; }
	}

	public static class MobileAds {
		public static void Initialize (string appId) {
		}
	}

	public class RewardBasedVideoAd {
		// Test switch: false means loads fail (no fill).
		public static bool HasAd = true;
		static RewardBasedVideoAd instance;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdStarted, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance {
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		public static void Reset () {
			HasAd = true;
			instance = null;
		}

		public void LoadAd (AdRequest request, string adUnitId) {
			UnityEngine.Engine.NextFrame(() => {
				loaded = HasAd;
				if (loaded)
					OnAdLoaded?.Invoke(this, EventArgs.Empty);
				else
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			if (!loaded)
				return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			UnityEngine.Engine.NextFrame(() => {
				OnAdRewarded?.Invoke(this, new Reward { Type = "life", Amount = 1 });
				OnAdClosed?.Invoke(this, EventArgs.Empty);
			});
		}
	}

	public class InterstitialAd {
		// Test switch: false means loads fail (no fill).
		public static bool HasAd = true;
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		public InterstitialAd (string adUnitId) {
		}

		public void LoadAd (AdRequest request) {
			UnityEngine.Engine.NextFrame(() => {
				loaded = HasAd;
				if (loaded)
					OnAdLoaded?.Invoke(this, EventArgs.Empty);
				else
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}

		public bool IsLoaded () {
			return loaded;
		}

		public void Show () {
			if (!loaded)
				return;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			UnityEngine.Engine.NextFrame(() => OnAdClosed?.Invoke(this, EventArgs.Empty));
		}
	}
}
