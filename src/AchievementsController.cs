/*
 * Tracks achievements locally in PlayerPrefs and reports each one to Unity's Social platform as
 * 100% complete. Each id has two int flags, keyed by a prefix plus the id. The first is set as
 * soon as the achievement is earned. The second is set only when the platform confirms the report.
 * On Start the component becomes the static Instance, zeroes the per-session count of newly earned
 * achievements, and re-sends every listed id that was earned but never confirmed.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

using System;

public class AchievementsController : MonoBehaviour
{
    #region Achievements Ids
    public const string FlyDragonFor500MetersId = "in.ellavel.gangnamrun.flydragonfor500meters";
    public const string Collect200BottlesId = "in.ellavel.gangnamrun.collect200gems";
    public const string Score50000PointsId = "in.ellavel.gangnamrun.score50000points";

    public const string Fly1000MetersId = "in.ellavel.gangnamrun.fly1000meters";
    public const string Score100000PointsId = "in.ellavel.gangnamrun.score100000points";
    public const string Collect300BottlesId = "in.ellavel.gangnamrun.collect300gems";

    public const string CollectGoldenBar20TimesId = "in.ellavel.gangnamrun.collectmagnet20times";
    public const string FullyUpgradeGoldenBarId = "in.ellavel.gangnamrun.fullyupgrademagnet";
    public const string Collect600BottlesId = "in.ellavel.gangnamrun.collect600gems";
    public const string Score250000PointsId = "in.ellavel.gangnamrun.score250000points";

    public const string Collect900BottlesId = "in.ellavel.gangnamrun.collect900gems";
    public const string UnlockHoverBoardId = "in.ellavel.gangnamrun.unlockhoverboard";

    public const string CollectTigerClaw20TimesId = "in.ellavel.gangnamrun.collectshield20times";
    public const string FullyUpgradeTigerClawId = "in.ellavel.gangnamrun.fullyupgradeshield";
    public const string Collect1200BottlesId = "in.ellavel.gangnamrun.collect1200gems";
    public const string Score500000PointsId = "in.ellavel.gangnamrun.score500000points";

    public const string Collect2XMegaBottle20TimesId = "in.ellavel.gangnamrun.collect2xbigbite20times";
    public const string FullyUpgrade2XMegaBottleId = "in.ellavel.gangnamrun.fullyupgrade2xbigbite";
    public const string Collect1500BottlesId = "in.ellavel.gangnamrun.collect1500gems";

    public const string UnlockStolenCapeId = "in.ellavel.gangnamrun.unlockstolencape";
    public const string Collect1800BottlesId = "in.ellavel.gangnamrun.collect1800gems";

    public const string CollectWormhole20TimesId = "in.ellavel.gangnamrun.collectdoodledoo20times";
    public const string Score750000PointsId = "in.ellavel.gangnamrun.score750000points";
    public const string FullyUpgradeWormholeId = "in.ellavel.gangnamrun.fullyupgradedoodledoo";

    public const string UnlockUFOfromPlutoId = "in.ellavel.gangnamrun.unlockufofrompluto";
    public const string Collect2100BottlesId = "in.ellavel.gangnamrun.collect2100gems";
    public const string Score1MillionPointsId = "in.ellavel.gangnamrun.score1millionpoints";

    /// <summary>
    /// Holds every id constant above and is the only list the startup retry pass scans. An id is
    /// retried only if it is listed here.
    /// </summary>
    static readonly string[] achievementsIdArray = new string[]
    {
        FlyDragonFor500MetersId,
        Collect200BottlesId,
		Collect300BottlesId,
		Collect600BottlesId,
		Collect900BottlesId,
		Collect1200BottlesId,
		Collect1500BottlesId,
		Collect1800BottlesId,
		Collect2100BottlesId,
		Score50000PointsId,
		Score100000PointsId,
		Score250000PointsId,
		Score500000PointsId,
		Score750000PointsId,
		Score1MillionPointsId,
		Fly1000MetersId,
		CollectGoldenBar20TimesId,
        CollectTigerClaw20TimesId,
        Collect2XMegaBottle20TimesId,
        CollectWormhole20TimesId,
        FullyUpgradeGoldenBarId,
        FullyUpgradeTigerClawId,
        FullyUpgrade2XMegaBottleId,
        FullyUpgradeWormholeId,
        UnlockHoverBoardId,
        UnlockStolenCapeId,
        UnlockUFOfromPlutoId

    };
    #endregion

    #region Game Related Achievements Counter Variables

    /// <summary>
    /// Assigned in Start. The static methods below work without it.
    /// </summary>
    public static AchievementsController Instance;
    /// <summary>
    /// Counts achievements earned for the first time since the last reset. Retried or repeated
    /// reports of an already-earned id do not raise it.
    /// </summary>
    public static int numAchievementsInGame;

    #endregion

    #region Player Prefs Keys

    /// <summary>
    /// Joined directly to an id to form a PlayerPrefs key, for example IsAchieved followed by the
    /// id string. Stored values are 1 or 0.
    /// </summary>
    public const string IsAchievedPrefix = "IsAchieved";
    public const string IsReportedPrefix = "IsReported";

    #endregion

    #region MonoBehavior Methods

    void Start()
    {
        Instance = this;
        // Zeroing before the retry pass leaves the count at 0, since retried ids already have
        // their achieved flag set and do not increment it.
        ResetAchievementsInGameCounter();
        ReportUnreportedAchievements();
    }

    void Update()
    {
	
    }
    #endregion

    //Reset Achievements In Game Event Counter
    public static void ResetAchievementsInGameCounter()
    {
        numAchievementsInGame = 0;
    }

    //Report The Achievement
    public static void ReportAchievement(string achievementId)
    {
        // Missing keys default to 0, which is false. Convert.ToBoolean treats any nonzero int as
        // true.
        bool isAchieved = Convert.ToBoolean(PlayerPrefs.GetInt(IsAchievedPrefix + achievementId, 0));
        bool isReported = Convert.ToBoolean(PlayerPrefs.GetInt(IsReportedPrefix + achievementId, 0));

        // Once an id is both earned and confirmed, further calls return before touching the
        // platform, so callers may report the same id repeatedly.
        if(isAchieved && isReported)
        {
            return;
        }

        // Only the first earning counts toward the session total. An earned but unconfirmed id is
        // re-sent without counting again.
        if(!isAchieved)
        {
            numAchievementsInGame++;
        }

        IAchievement achievement = Social.CreateAchievement();
        achievement.id = achievementId;
        achievement.percentCompleted = 100.0;

        // The achieved flag is written before the asynchronous report. A failed or unanswered
        // report therefore still leaves the id marked earned for the startup retry.
        PlayerPrefs.SetInt(IsAchievedPrefix + achievementId, 1);


        // The callback runs when the platform answers. True marks the id reported. False writes 0,
        // so the next startup pass sends it again.
        achievement.ReportProgress(result => 
        {
            if (result == true)
            {
                Debug.Log("Successfully reported progress");
                PlayerPrefs.SetInt(IsReportedPrefix + achievementId, 1);
            }
            else
            {
                Debug.Log("Failed to report progress");
                PlayerPrefs.SetInt(IsReportedPrefix + achievementId, 0);
            }
        });
    }

    //reports the unreported unlocked achievements
    private static void ReportUnreportedAchievements()
    {
        foreach (var achievementId in achievementsIdArray)
        {
            bool isAchieved = Convert.ToBoolean(PlayerPrefs.GetInt(IsAchievedPrefix + achievementId, 0));
            bool isReported = Convert.ToBoolean(PlayerPrefs.GetInt(IsReportedPrefix + achievementId, 0));

            // Earned-but-unconfirmed is the only case that needs re-sending here.
            if (isAchieved && !isReported)
            {

                ReportAchievement(achievementId);
            }
        }
    }
}
