// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): achievement reports go to a list and succeed unless a test sets Social.ReportFails.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
	public interface IAchievement {
		string id { get; set; }
		double percentCompleted { get; set; }
		void ReportProgress (Action<bool> callback);
	}
}

namespace UnityEngine {
	public static class Social {
		// Ids reported with success, for tests to read; ReportFails is the test's switch.
		public static readonly List<string> Reported = new List<string>();
		public static bool ReportFails;

		public static void Reset () {
			Reported.Clear();
			ReportFails = false;
		}

		public static IAchievement CreateAchievement () {
			return new Achievement();
		}

		class Achievement : IAchievement {
			public string id { get; set; }
			public double percentCompleted { get; set; }

			public void ReportProgress (Action<bool> callback) {
				if (!ReportFails)
					Reported.Add(id);
				callback(!ReportFails);
			}
		}
	}
}
