// Stands in for the Asset Store plugins the game uses: Google Analytics for Android (SA.Analytics.Google), the SA.Pattern and SA.Review
// and DarkTonic.MasterAudio namespaces (nothing is called from them), the native AdMob plugin (AndroidAdMobController) and social sharing (SharingController).
using System;
using UnityEngine;

namespace SA.Pattern {
}

namespace SA.Review {
}

namespace DarkTonic.MasterAudio {
}

namespace SA.Analytics.Google {
	public class AndroidGoogleAnalytics {
		public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();

		public void StartTracking () {
			Debug.Log("Google Analytics: start tracking");
		}

		public void SendView (string screen) {
			Debug.Log("Google Analytics view: " + screen);
		}

		public void SendEvent (string category, string action, string label, long value) {
			Debug.Log("Google Analytics event: " + category + " / " + action + " / " + label + " / " + value);
		}
	}
}

// Only referenced from AdManager code that nothing calls.
public class AndroidAdMobController {
	public static readonly AndroidAdMobController Instance = new AndroidAdMobController();

	public event Action OnRewardedVideoLoaded, OnRewardedVideoAdOpened, OnRewardedVideoAdClosed;
	public event Action<string, int> OnRewarded;

	public void LoadRewardedVideo () {
	}

	public void LoadInterstitialAd () {
	}
}

public static class SharingController {
	public static void share (string text, Action onSuccess, Action onFail) {
		Debug.Log("Share post: " + text);
		onSuccess();
	}

	public static void twitt (string text, Action onSuccess, Action onFail) {
		Debug.Log("Tweet: " + text);
		onSuccess();
	}
}
