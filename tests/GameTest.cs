/*
 * Shared base for the test classes. Its constructor resets the engine's static state to a
 * 1080×1920 screen with both scenes, and clears the purchase, ad, social and survival flags. Its
 * helpers find, check and tap controls by their text, and read or write the coin total kept under
 * the TotalBottles pref. Tests run one at a time because all of this state is static.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a fresh engine, in-memory PlayerPrefs and the stand-ins' defaults, with both scenes registered.
public abstract class GameTest
{
	protected GameTest ()
	{
		Engine.Reset ();
		Engine.SetScreen (1080, 1920);
		Engine.RegisterScene ("Menu", MenuScene.Build);
		Engine.RegisterScene ("Game", GameScene.Build);
		PurchaseManager.m_Controller = null;
		PurchaseManager.m_extensions = null;
		PurchaseManager.m_AppleExtensions = null;
		FakeStore.Pays = false;
		Advertisement.Reset ();
		RewardBasedVideoAd.Reset ();
		InterstitialAd.HasAd = true;
		InMobiAds.Api.RewardedVideoAd.HasAd = true;
		Social.Reset ();
		GameController.IsSurvival = false;
	}

	protected static int Find (string text)
	{
		// Returns the position in Engine.Controls, which is what Engine.Click takes; on a miss the
		// message lists every control's text.
		int index = Engine.Controls.ToList ().FindIndex (c => c.Text == text);
		Assert.True (index >= 0, "no control \"" + text + "\" in: " + string.Join (", ", Engine.Controls.Select (c => c.Text)));
		return index;
	}

	protected static bool Shows (string text) { return Engine.Controls.Any (c => c.Text == text); }

	// Touches the control with that text, then lets the screen answer.
	protected static void Tap (string text)
	{
		Engine.Click (Find (text));
		Engine.RunFrames (2);
	}

	protected static void OpenMenu ()
	{
		Engine.LoadScene ("Menu");
		Engine.RunFrames (2);
	}

	protected static int Coins {
		get { return PlayerPrefs.GetInt ("TotalBottles"); }
		set { PlayerPrefs.SetInt ("TotalBottles", value); }
	}
}
