/*
 * Tracks the current run's score, distance, dragon distance and bottles, and keeps the bottle
 * balance and per-type power-up counts in PlayerPrefs. Each Report method adds to its value and
 * passes the old and new totals to ReportGoals, which reports every achievement whose threshold
 * that step crossed. Bottles and distance also raise the score, which is scaled by the multiplier.
 * Awake registers the instance and resets the in-game achievement counter that the multiplier
 * reads.
 */
using UnityEngine;

/// <summary>
/// The player's coins (kept in PlayerPrefs) and the current run's score, distance and bottles.
/// A new StatsController starts a run at zero.
/// </summary>
public class StatsController : MonoBehaviour {
	public const string TotalBottlesKey = "TotalBottles";
	public const string PowerUpTakenPrefix = "PowerUpTaken";
	const int PointsPerUnit = 10;

	/// <summary>
	/// Goals pair with the ids array that follows by index, so each goal array and its ids must
	/// keep the same length and order.
	/// </summary>
	static readonly int[] bottlesGoals = { 200, 300, 600, 900, 1200, 1500, 1800, 2100 };
	static readonly string[] bottlesIds = {
		AchievementsController.Collect200BottlesId, AchievementsController.Collect300BottlesId,
		AchievementsController.Collect600BottlesId, AchievementsController.Collect900BottlesId,
		AchievementsController.Collect1200BottlesId, AchievementsController.Collect1500BottlesId,
		AchievementsController.Collect1800BottlesId, AchievementsController.Collect2100BottlesId
	};
	static readonly int[] scoreGoals = { 50000, 100000, 250000, 500000, 750000, 1000000 };
	static readonly string[] scoreIds = {
		AchievementsController.Score50000PointsId, AchievementsController.Score100000PointsId,
		AchievementsController.Score250000PointsId, AchievementsController.Score500000PointsId,
		AchievementsController.Score750000PointsId, AchievementsController.Score1MillionPointsId
	};
	// Indexed by PowerUp.PowerUpType.
	static readonly string[] powerUpIds = {
		AchievementsController.CollectGoldenBar20TimesId, AchievementsController.CollectWormhole20TimesId,
		AchievementsController.Collect2XMegaBottle20TimesId, AchievementsController.CollectTigerClaw20TimesId
	};

	public static StatsController Instance;

	int distanceOnDragon;

	public int Score { get; private set; }
	public int Distance { get; private set; }
	public int BottlesCount { get; private set; }

	// One more for each achievement won since the run started.
	public int Multiplier {
		get { return 1 + AchievementsController.numAchievementsInGame; }
	}

	public int TotalBottles {
		get { return PlayerPrefs.GetInt (TotalBottlesKey, 0); }
		set { PlayerPrefs.SetInt (TotalBottlesKey, value); }
	}

	void Awake () {
		Instance = this;
		AchievementsController.ResetAchievementsInGameCounter ();
	}

	public void BuyBottleOnStore (int count) {
		TotalBottles += count;
	}

	/// <summary>
	/// Spends from the saved total only when it covers count: with 50 saved, 60 returns false and
	/// leaves 50, while 30 leaves 20.
	/// </summary>
	public static bool TakeBottleLikeGameCoins (int count) {
		int total = PlayerPrefs.GetInt (TotalBottlesKey, 0);
		if (total < count)
			return false;
		PlayerPrefs.SetInt (TotalBottlesKey, total - count);
		return true;
	}

	// Under Big Bite a bottle counts double.
	public void ReportBottle (bool wineBooster) {
		// The same count goes to the run, the saved total and the score, so at multiplier 1 a
		// booster bottle is worth 20 points.
		int count = wineBooster ? 2 : 1;
		int before = BottlesCount;
		BottlesCount += count;
		TotalBottles += count;
		AddScore (count);
		ReportGoals (before, BottlesCount, bottlesGoals, bottlesIds);
	}

	public void ReportDistance (int distance) {
		int before = Distance;
		Distance += distance;
		AddScore (distance);
		ReportGoals (before, Distance, new[] { 1000 }, new[] { AchievementsController.Fly1000MetersId });
	}

	public void ReportDistanceOnDragon (int distance) {
		int before = distanceOnDragon;
		distanceOnDragon += distance;
		ReportGoals (before, distanceOnDragon, new[] { 500 }, new[] { AchievementsController.FlyDragonFor500MetersId });
	}

	// Counted over all runs; the achievement comes with the 20th.
	public void ReportPowerUpTaken (PowerUp.PowerUpType type) {
		// The type's name is appended, so each power-up type keeps its own count across runs.
		string key = PowerUpTakenPrefix + type;
		int before = PlayerPrefs.GetInt (key, 0);
		PlayerPrefs.SetInt (key, before + 1);
		ReportGoals (before, before + 1, new[] { 20 }, new[] { powerUpIds[(int)type] });
	}

	void AddScore (int units) {
		int before = Score;
		// Example: 3 distance units after two achievements give 3 * 10 * 3 = 90 points.
		Score += units * PointsPerUnit * Multiplier;
		ReportGoals (before, Score, scoreGoals, scoreIds);
	}

	// Reports each goal that the value has just reached.
	static void ReportGoals (int before, int after, int[] goals, string[] ids) {
		for (int i = 0; i < goals.Length; i++) {
			// One step can cross several goals, and each of them is reported: a score jump from
			// 90000 to 260000 reports both 100000 and 250000. A value that already stood at a goal
			// does not report it again.
			if (before < goals[i] && after >= goals[i])
				AchievementsController.ReportAchievement (ids[i]);
		}
	}
}
