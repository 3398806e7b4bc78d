/*
 * Drives the main menu's options and store screens through taps, slides and swipes, and checks
 * what each action writes to PlayerPrefs, coins, audio volumes, power-up durations and reported
 * achievements. The helpers work by position in Engine.Controls. Buy scrolls the store until a row
 * is in view and presses the Buy button listed before its name. TapAt re-taps a remembered rect,
 * so a test can press whatever button now sits where a Buy button was. Every test ends by checking
 * that the engine logged no errors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static string N (int n) { return n.ToString ("N0"); }

	static int Count (string text) { return Engine.Controls.Count (c => c.Text == text); }

	/// <summary>
	/// Maps each control to its index or -1, drops the -1s and takes the nth remaining one, so
	/// Slider (0) is the first slider in drawing order.
	/// </summary>
	static int Slider (int n) { return Engine.Controls.Select ((c, i) => c.Kind == "Slider" ? i : -1).Where (i => i >= 0).ElementAt (n); }

	// Taps the Buy button of the store row with that name, scrolling the list up until it shows whole; returns its rect.
	static Rect Buy (string name)
	{
		// Gives up after 20 swipes; a row counts as fully shown once its name's rect has y under
		// 1450, and if it never does, Find below fails with the control list.
		for (int i = 0; i < 20 && !Engine.Controls.Any (c => c.Text == name && c.Rect.y < 1450); i++) {
			Engine.Swipe ("up");
			Engine.RunFrames (6);
		}
		// A row's Buy comes before its name in Engine.Controls, so the last Buy among the controls
		// preceding the name is that row's button.
		int buy = Engine.Controls.Take (Find (name)).ToList ().FindLastIndex (c => c.Text == "Buy");
		Rect rect = Engine.Controls [buy].Rect;
		Engine.Click (buy);
		Engine.RunFrames (2);
		return rect;
	}

	// Taps the middle of that rect: the first button drawn over it takes the touch.
	static void TapAt (Rect rect)
	{
		Engine.Click (Engine.Controls.ToList ().FindIndex (c => c.Kind == "Button" && c.Rect.Contains (rect.center)));
		Engine.RunFrames (2);
	}

	[Fact]
	public void OptionsBackSavesAndReloadKeepsOldValues ()
	{
		// A 1280-high phone screen gets readable headers.
		Engine.SetScreen (720, 1280);
		OpenMenu ();
		Tap ("Options");
		Assert.Equal (45, Object.FindObjectsOfType<GUIText> ().Single (t => t.text == "Options").fontSize);
		Engine.Slide (Slider (0), 0.2f);
		Engine.Slide (Slider (1), 0.4f);
		Engine.RunFrames (2);
		Tap ("Off");
		Tap ("3");
		Tap ("Back");
		Assert.True (Shows ("Play") && !Shows ("Back"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Tutorial"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Camera"));
		Assert.Equal (0.2f, PlayerPrefs.GetFloat ("MusicVolume"));
		Assert.Equal (0.4f, PlayerPrefs.GetFloat ("AudioVolume"));
		Assert.Equal (0.2f, AudioController.MusicVolume);
		Assert.Equal (0.4f, AudioController.SoundVolume);

		// This second pass changes values but leaves through OpenMenu instead of Back, and the
		// prefs and music volume must still hold the first pass's values.
		Tap ("Options");
		Engine.Slide (Slider (0), 0.9f);
		Engine.RunFrames (2);
		Tap ("On");
		Tap ("1");
		OpenMenu ();
		Assert.Equal (1, PlayerPrefs.GetInt ("Tutorial"));
		Assert.Equal (1, PlayerPrefs.GetInt ("Camera"));
		Assert.Equal (0.2f, PlayerPrefs.GetFloat ("MusicVolume"));
		Assert.Equal (0.2f, AudioController.MusicVolume);
		Tap ("Options");
		Assert.True (Shows ("On") && Shows ("1") && Shows ("0.20") && Shows ("0.40"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void StoreUpgradesPowerUpToLevelFiveWithExactCoins ()
	{
		// 37000 coins buys exactly five GoldenStaff levels: the first Buy costs 1000 (37000 to
		// 36000), and the next four use up the remaining 36000.
		Coins = 37000;
		OpenMenu ();
		Tap ("Store");
		Assert.True (Shows (N (37000)));
		Tap ("Buy");
		Assert.Equal (36000, Coins);
		Assert.True (Shows (N (3000)));
		Assert.Equal (1, Count ("[level-on]"));
		// The duration rises from 10 at level 0 (see the too-few-coins test) to 18 at level 1 and
		// 45 at level 5; no achievement is reported before the fifth level.
		Assert.Equal (18f, PowerUp.GetPowerUpDurationTimeForPowerUpType (PowerUp.PowerUpType.GoldenStaff));
		Assert.Empty (Social.Reported);
		for (int i = 0; i < 4; i++)
			Tap ("Buy");
		Assert.Equal (0, Coins);
		Assert.Equal (5, Count ("[level-on]"));
		Assert.True (Shows ("Bought"));
		Assert.Equal (1, PlayerPrefs.GetInt ("GoldenStaffIsBought"));
		Assert.Equal (45f, PowerUp.GetPowerUpDurationTimeForPowerUpType (PowerUp.PowerUpType.GoldenStaff));
		Assert.Equal (new[] { AchievementsController.FullyUpgradeGoldenBarId }, Social.Reported);

		Tap ("Back");
		Assert.True (Shows ("Play") && !Shows ("Get Coins"));
		Tap ("Store");
		Tap ("Get Coins");
		Assert.True (Shows ("Paid coins") && !Shows ("Get Coins"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void StoreWithTooFewCoinsShowsGetCoinsAndChangesNothing ()
	{
		// 999 is one short of the 1000 that the first level costs, so the tap must leave coins,
		// level, level marks and duration untouched.
		Coins = 999;
		OpenMenu ();
		Tap ("Store");
		Tap ("Buy");
		Assert.Contains (Engine.Controls, c => c.Kind == "Label" && c.Text == "Get Coins");
		Assert.Equal (999, Coins);
		Assert.Equal (0, PlayerPrefs.GetInt ("GoldenStaffLevel"));
		Assert.Equal (0, Count ("[level-on]"));
		Assert.Equal (10f, PowerUp.GetPowerUpDurationTimeForPowerUpType (PowerUp.PowerUpType.GoldenStaff));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void StoreBuysAndSelectsLivesOption ()
	{
		Coins = 100000;
		OpenMenu ();
		Tap ("Store");
		// 2 Lives costs 25000 (100000 to 75000), sets HoverBoardIsBought and selects PlayerVehicle
		// 1.
		Rect buy = Buy ("2 Lives");
		Assert.Equal (75000, Coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("HoverBoardIsBought"));
		Assert.Equal (1, PlayerPrefs.GetInt ("PlayerVehicle"));
		Assert.Equal (1, Count ("Active"));
		// Active is drawn after the name of the selected row, so its index relative to 2 Lives
		// tells which row is selected.
		Assert.True (Find ("Active") > Find ("2 Lives"));
		Tap ("Single live");
		Assert.Equal (0, PlayerPrefs.GetInt ("PlayerVehicle"));
		Assert.True (Find ("Active") < Find ("2 Lives"));
		TapAt (buy);
		Assert.Equal (75000, Coins);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void SurvivalModeUnlocksInStoreAndStartsASurvivalRun ()
	{
		Coins = 100000;
		OpenMenu ();
		Tap ("Store");
		TapAt (Buy ("Survival Mode"));
		Assert.Equal (50000, Coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("SurvivalModeIsBought"));
		Tap ("Back");
		// Once the mode is bought, the main menu offers a Survival Mode button that loads Game
		// with IsSurvival set.
		Tap ("Survival Mode");
		Assert.Equal ("Game", Application.loadedLevelName);
		Assert.True (GameController.IsSurvival);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void PlayStartsANormalRun ()
	{
		// IsSurvival starts true so that the test proves Play clears it; without the purchase, the
		// menu has no Survival Mode button.
		GameController.IsSurvival = true;
		OpenMenu ();
		Assert.False (Shows ("Survival Mode"));
		Tap ("Play");
		Assert.Equal ("Game", Application.loadedLevelName);
		Assert.False (GameController.IsSurvival);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void FailedAchievementReportIsRetriedAtNextStart ()
	{
		string id = AchievementsController.FullyUpgradeTigerClawId;
		PlayerPrefs.SetInt ("TigerClawLevel", 4);
		PlayerPrefs.SetInt ("TigerClawBottlesCount", 15000);
		Coins = 15000;
		Social.ReportFails = true;
		OpenMenu ();
		Tap ("Store");
		Buy ("Shield");
		// IsAchieved is stored even though the report failed; IsReported stays 0, so the next menu
		// load reports the achievement again.
		Assert.Equal (1, PlayerPrefs.GetInt ("IsAchieved" + id));
		Assert.Equal (0, PlayerPrefs.GetInt ("IsReported" + id));
		Assert.Empty (Social.Reported);
		Social.ReportFails = false;
		OpenMenu ();
		Assert.Equal (1, PlayerPrefs.GetInt ("IsReported" + id));
		Assert.Equal (new[] { id }, Social.Reported);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void StoreArrowShowsUntilTheListIsScrolled ()
	{
		OpenMenu ();
		Tap ("Store");
		Assert.True (Shows ("[menuStoreArrow]"));
		// A drag above the list (GUI y 300) does not scroll it.
		Engine.Touch (new Touch { position = new Vector2 (540, 1620), phase = TouchPhase.Began });
		Engine.Touch (new Touch { position = new Vector2 (540, 1620), deltaPosition = new Vector2 (0, 300), phase = TouchPhase.Moved });
		Engine.RunFrames (8);
		Assert.True (Shows ("[menuStoreArrow]"));
		// A swipe up over the list scrolls it, which hides the arrow and stores StoreArrow as 1;
		// the S and H keys then show and hide the arrow again.
		Engine.Swipe ("up");
		Engine.RunFrames (8);
		Assert.False (Shows ("[menuStoreArrow]"));
		Assert.Equal (1, PlayerPrefs.GetInt ("StoreArrow"));
		Engine.Key (KeyCode.S);
		Engine.RunFrames (2);
		Assert.True (Shows ("[menuStoreArrow]"));
		Engine.Key (KeyCode.H);
		Engine.RunFrames (2);
		Assert.False (Shows ("[menuStoreArrow]"));
		Assert.Empty (Engine.Errors);
	}
}
