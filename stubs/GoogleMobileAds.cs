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

	// What both kinds of ad do: a load answers a frame later (no fill while the kind's HasAd is false), a show uses it up.
	public class FullScreenAd {
		bool loaded;

		public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

		protected void Load (Func<bool> hasAd) {
			UnityEngine.Engine.NextFrame(() => {
				loaded = hasAd();
				if (loaded)
					OnAdLoaded?.Invoke(this, EventArgs.Empty);
				else
					OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
			});
		}

		public bool IsLoaded () {
			return loaded;
		}

		protected bool Open () {
			if (!loaded)
				return false;
			loaded = false;
			OnAdOpening?.Invoke(this, EventArgs.Empty);
			return true;
		}

		protected void Close () {
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class RewardBasedVideoAd : FullScreenAd {
		// Test switch: false means loads fail (no fill).
		public static bool HasAd = true;
		static RewardBasedVideoAd instance;

		public event EventHandler<EventArgs> OnAdStarted;
		public event EventHandler<Reward> OnAdRewarded;

		public static RewardBasedVideoAd Instance {
			get { return instance ?? (instance = new RewardBasedVideoAd()); }
		}

		public static void Reset () {
			HasAd = true;
			instance = null;
		}

		public void LoadAd (AdRequest request, string adUnitId) {
			Load(() => HasAd);
		}

		public void Show () {
			if (!Open())
				return;
			OnAdStarted?.Invoke(this, EventArgs.Empty);
			UnityEngine.Engine.NextFrame(() => {
				OnAdRewarded?.Invoke(this, new Reward { Type = "life", Amount = 1 });
				Close();
			});
		}
	}

	public class InterstitialAd : FullScreenAd {
		// Test switch: false means loads fail (no fill).
		public static bool HasAd = true;

		public InterstitialAd (string adUnitId) {
		}

		public void LoadAd (AdRequest request) {
			Load(() => HasAd);
		}

		public void Show () {
			if (Open())
				UnityEngine.Engine.NextFrame(Close);
		}
	}
}
