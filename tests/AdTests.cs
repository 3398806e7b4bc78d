using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class AdTests : GameTest
{
	static void StartRun ()
	{
		Engine.LoadScene ("Game");
		Engine.RunFrames (3);
	}

	// An obstacle in the runner's lane a few parts past the laid road; runs until the dialog shows.
	static void Crash ()
	{
		int part = PersonController.Instance.currTerrainPart.IndexNumber;
		ObstaclesController.RemoveObstacleRequests (part, 40);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Obstacle, null, part + 14);
		for (int i = 0; i < 300 && !Shows ("Yes"); i++)
			Engine.RunFrame ();
		Assert.True (PersonController.stopped);
		Assert.Equal (0, PersonController.Lives);
	}

	static void AssertRunsOn ()
	{
		Assert.Equal (1, PersonController.Lives);
		Assert.False (PersonController.stopped);
		Assert.Equal (1f, Time.timeScale);
		float z = PersonController.PlayerPosition.z;
		Engine.RunFrames (10);
		Assert.True (PersonController.PlayerPosition.z > z + 1);
		Assert.False (Shows ("Yes"));
	}

	[Fact]
	public void CrashWithNoLifeLeftOffersAVideoForOneMoreLife ()
	{
		StartRun ();
		Assert.Equal (1, PersonController.Lives);
		Crash ();
		Assert.True (Shows ("One More Life?"));
		// The runner falls while the dialog shows; the new life puts it back at its height.
		Engine.RunFrames (30);
		Assert.True (PersonController.Instance.Person.position.y < 5.9f);
		Tap ("Yes");
		AssertRunsOn ();
		Assert.Equal (6f, PersonController.Instance.Person.position.y, 2);
		// Past the rebirth's shelter (4 s).
		Engine.RunFrames (150);
		Crash ();
		Assert.True (Shows ("One More Life?"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void NoShowsTheDeathScreen ()
	{
		StartRun ();
		Crash ();
		Tap ("No");
		Assert.True (Shows ("Play again"));
		Assert.False (Shows ("Yes"));
		Assert.Empty (Engine.Errors);
	}

	// InMobi has no ad. Each case: whether AdMob has one, how a Unity ad ends (null: none), whether the runner is reborn.
	[Theory]
	[InlineData (true, ShowResult.Skipped, true)]
	[InlineData (false, ShowResult.Finished, true)]
	[InlineData (false, ShowResult.Skipped, false)]
	[InlineData (false, ShowResult.Failed, false)]
	[InlineData (false, null, false)]
	public void YesFallsBackThroughTheAdNetworks (bool adMob, ShowResult? unity, bool reborn)
	{
		InMobiAds.Api.RewardedVideoAd.HasAd = false;
		RewardBasedVideoAd.HasAd = adMob;
		Advertisement.HasAd = unity != null;
		Advertisement.Result = unity ?? ShowResult.Finished;
		StartRun ();
		Crash ();
		Tap ("Yes");
		Engine.RunFrames (2);
		if (reborn)
			AssertRunsOn ();
		else
			Assert.True (Shows ("Play again"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void AfterPlayAgainAVideoGivesOneLife ()
	{
		InMobiAds.Api.RewardedVideoAd.HasAd = false;
		StartRun ();
		Crash ();
		Tap ("No");
		Tap ("Play again");
		Engine.RunFrames (2);
		Crash ();
		Tap ("Yes");
		AssertRunsOn ();
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void InterstitialLoadsOnRequestAndShows ()
	{
		StartRun ();
		AdManager ads = Object.FindObjectOfType<AdManager> ();
		Assert.False (ads.IsInterstitialLoaded ());
		ads.RequestAdmobInterstitalAds ();
		Engine.RunFrame ();
		Assert.True (ads.IsInterstitialLoaded ());
		ads.ShowInterstitialAd ();
		Assert.False (ads.IsInterstitialLoaded ());
		Assert.Empty (Engine.Errors);
	}
}
