// Stands in for the InMobi ads SDK (InMobiAds.Api): a rewarded video loads a frame after the request and shows over a frame.
using System;
using System.Collections.Generic;

namespace InMobiAds.Api {
	public class InMobiPlugin {
		public InMobiPlugin (string accountId) {
		}
	}

	public class AdLoadFailedEventArgs : EventArgs {
		public string Error { get; set; }
	}

	public class AdInteractionEventArgs : EventArgs {
		public string Message { get; set; }
	}

	public class AdRewardActionCompletedEventArgs : EventArgs {
		public Dictionary<string, object> Rewards { get; set; }
	}

	public class RewardedVideoAd {
		// Test switch: false means loads fail (no fill).
		public static bool HasAd = true;
		bool ready;

		public event EventHandler<EventArgs> OnAdLoadSucceeded, OnAdDisplayed, OnAdDismissed, OnUserLeftApplication, OnAdReceived, OnAdDisplayFailed, OnAdWillDisplay;
		public event EventHandler<AdLoadFailedEventArgs> OnAdLoadFailed;
		public event EventHandler<AdInteractionEventArgs> OnAdInteraction;
		public event EventHandler<AdRewardActionCompletedEventArgs> OnAdRewardActionCompleted;

		public RewardedVideoAd (string placementId) {
		}

		public void LoadAd () {
			// Unlike the real SDK, no ad is fetched: readiness comes from the static HasAd one
			// frame later, and the placement id is never used.
			UnityEngine.Engine.NextFrame(() => {
				ready = HasAd;
				if (ready)
					OnAdLoadSucceeded?.Invoke(this, EventArgs.Empty);
				else
					OnAdLoadFailed?.Invoke(this, new AdLoadFailedEventArgs { Error = "No fill" });
			});
		}

		public bool isReady () {
			return ready;
		}

		public void Show () {
			if (!ready)
				return;
			ready = false;
			OnAdWillDisplay?.Invoke(this, EventArgs.Empty);
			OnAdDisplayed?.Invoke(this, EventArgs.Empty);
			UnityEngine.Engine.NextFrame(() => {
				OnAdRewardActionCompleted?.Invoke(this, new AdRewardActionCompletedEventArgs { Rewards = new Dictionary<string, object> { { "life", 1 } } });
				OnAdDismissed?.Invoke(this, EventArgs.Empty);
			});
		}
	}
}
