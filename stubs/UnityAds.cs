// Stands in for Unity Ads (UnityEngine.Advertisements): ready a frame after Initialize, a shown ad ends a frame later with Result.
using System;

namespace UnityEngine.Advertisements {
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions {
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement {
		// Test switches: HasAd false means no ad is ever ready; Result is how a shown ad ends.
		public static bool HasAd = true;
		public static ShowResult Result = ShowResult.Finished;
		static bool initialized;

		public static bool isShowing { get; private set; }

		public static void Reset () {
			HasAd = true;
			Result = ShowResult.Finished;
			initialized = false;
			isShowing = false;
		}

		public static void Initialize (string gameId, bool testMode) {
			Engine.NextFrame(() => initialized = true);
		}

		public static bool IsReady (string zone) {
			return initialized && HasAd && !isShowing;
		}

		public static void Show (string zone, ShowOptions options) {
			isShowing = true;
			Engine.NextFrame(() => {
				isShowing = false;
				if (options.resultCallback != null)
					options.resultCallback(Result);
			});
		}
	}
}
