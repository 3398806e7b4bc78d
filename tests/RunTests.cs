/*
 * Plays runs of the game scene started from the menu, covering lanes, jumps and ducks, crashes and
 * lives, bottles, power-ups, the portal, survival mode, pause and the death screen. StartClearRun
 * drops every pending obstacle request and hides what is already laid, so each test places only
 * what it needs with Place. PlacedOn runs until the runner is 12 parts short of a placed part and
 * returns that part's obstacle. RunTo advances one frame at a time until a part index is reached,
 * with a frame cap. State is read through the PersonController and StatsController singletons.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The run, driven from the main menu's Play as the host does.
public class RunTests : GameTest
{
	static PersonController Runner { get { return PersonController.Instance; } }
	static StatsController Stats { get { return StatsController.Instance; } }
	static int Part { get { return Runner.currTerrainPart.IndexNumber; } }

	// A run from the menu with nothing planned on the road, so a test places what it needs.
	static void StartClearRun (string button = "Play")
	{
		OpenMenu ();
		Tap (button);
		ObstaclesController.RemoveObstacleRequests (0, 100000);
		ObstaclesController.HideCurrentObstacles ();
	}

	// Asks for a thing in lane 0 (the runner's) on a part not laid yet.
	static int Place (Obstacle.ObstacleType type, int ahead = 15)
	{
		// For example, with the runner on part 40 the thing is requested for part 55, and 55 is
		// returned.
		int index = Part + ahead;
		ObstaclesController.AddObstacleRequest (type, null, index);
		return index;
	}

	static Obstacle PlacedOn (int index)
	{
		// At 12 parts short, the part must already be a TerrainPart<index> child of the terrain;
		// the result is null when the part holds no obstacle, as the portal test expects.
		RunTo (index - 12);
		return TerrainController.Instance.transform.Find ("TerrainPart" + index).GetComponentInChildren<Obstacle> ();
	}

	static void RunTo (int index)
	{
		for (int i = 0; i < 3000 && Part < index; i++)
			Engine.RunFrame ();
	}

	static void Swipe (string direction, int frames = 15)
	{
		Engine.Swipe (direction);
		Engine.RunFrames (frames);
	}

	[Fact]
	public void TheRunnerRunsAlongTheRoadAndTheCameraButtonSwitchesTheView ()
	{
		OpenMenu ();
		Tap ("Play");
		float z = Runner.Person.position.z;
		// 30 frames must carry the runner more than 30 units forward and past part 3, with a score
		// of at least 10 per metre.
		Engine.RunFrames (30);
		Assert.True (Runner.Person.position.z > z + 30);
		Assert.True (Stats.Distance > 3);
		Assert.Equal (Part, Stats.Distance);
		Assert.True (Stats.Score >= 10 * Stats.Distance);
		Assert.True (Shows ("[pause-button]"));
		Assert.Equal (PersonController.ViewType.ThirdPerson, PersonController.PersonView);
		Tap ("[camera-button]");
		Assert.Equal (PersonController.ViewType.FirstPerson, PersonController.PersonView);
		Assert.True (Runner.personCamera.enabled && !Runner.followingCamera.enabled);
		Tap ("[camera-button]");
		Assert.True (Runner.followingCamera.enabled && !Runner.personCamera.enabled);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void SwipesChangeLaneWithinTheRoadJumpAndDuck ()
	{
		StartClearRun ();
		// Six frames catch the runner mid-move between x 0 and -4; nine more finish the move into
		// stripe -1 at x -4.
		Swipe ("left", 6);
		Assert.InRange (Runner.Person.localPosition.x, -3.9f, -0.1f);
		Engine.RunFrames (9);
		Assert.Equal (-1, Runner.CurrentStripe);
		Assert.Equal (-4f, Runner.Person.localPosition.x, 2);
		// A left swipe in the leftmost lane is ignored; three rights then go from -1 to 0 to 1,
		// and the third is ignored again.
		Swipe ("left");
		Assert.Equal (-1, Runner.CurrentStripe);
		Swipe ("right");
		Swipe ("right");
		Swipe ("right");
		Assert.Equal (1, Runner.CurrentStripe);
		Assert.Equal (4f, Runner.Person.localPosition.x, 2);
		float y = Runner.Person.position.y;
		// A jump lifts and a duck lowers the body by more than a unit within 8 frames; 30 frames
		// later it is back at its starting height.
		Swipe ("up", 8);
		Assert.True (Runner.Person.position.y > y + 1);
		Engine.RunFrames (30);
		Assert.Equal (y, Runner.Person.position.y, 2);
		Swipe ("down", 8);
		Assert.True (Runner.Person.position.y < y - 1);
		Engine.RunFrames (30);
		Assert.Equal (y, Runner.Person.position.y, 2);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void ObstaclesAvoidedTheRightWayArePassed ()
	{
		StartClearRun ();
		var ways = new HashSet<Obstacle.ObstacleAvoidWay> ();
		// AvoidWay comes from the laid obstacle, not from the request, and the test expects all
		// three ways to turn up among six placements.
		for (int n = 0; n < 6; n++) {
			int index = Place (Obstacle.ObstacleType.Obstacle);
			Obstacle obstacle = PlacedOn (index);
			ways.Add (obstacle.AvoidWay);
			// Aside: leave lane 0 three parts early and come back one part after the obstacle.
			if (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Aside) {
				RunTo (index - 3);
				Swipe ("left", 3);
				RunTo (index + 1);
				Swipe ("right", 3);
			} else {
				// Up or down: jump or duck one part before and run one part past; with a single
				// life, Lives must still be 1 afterwards.
				RunTo (index - 1);
				Swipe (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Up ? "up" : "down", 3);
				RunTo (index + 1);
			}
			Assert.Equal (1, PersonController.Lives);
		}
		Assert.Equal (3, ways.Count);
		Assert.False (PersonController.stopped);
		Assert.Empty (Engine.Errors);
	}

	// A new run with one life: jumps before a thing of that type in lane 0; the run stops unless its avoid way is Up.
	static Obstacle.ObstacleAvoidWay JumpBefore (Obstacle.ObstacleType type, string swipe = null)
	{
		StartClearRun ();
		if (swipe != null)
			Swipe (swipe);
		int index = Place (type);
		Obstacle obstacle = PlacedOn (index);
		// The jump's top comes over the thing.
		RunTo (index - 2);
		Swipe ("up", 3);
		RunTo (index);
		Engine.RunFrames (8);
		// stopped must be true exactly when the thing is not avoided by jumping, so a jump clears
		// Up things and crashes on everything else.
		Assert.Equal (obstacle.AvoidWay != Obstacle.ObstacleAvoidWay.Up, PersonController.stopped);
		return obstacle.AvoidWay;
	}

	[Fact]
	public void AJumpClearsOnlyWhatMustBeJumped ()
	{
		var ways = new HashSet<Obstacle.ObstacleAvoidWay> ();
		for (int n = 0; n < 10 && ways.Count < 3; n++)
			ways.Add (JumpBefore (Obstacle.ObstacleType.Obstacle));
		Assert.Equal (3, ways.Count);
		JumpBefore (Obstacle.ObstacleType.Dragon);
		// The arc leaves the middle lane free.
		JumpBefore (Obstacle.ObstacleType.Arc, "left");
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void ACrashCostsALifeAndTheRunnerIsRebornWhileLivesLast ()
	{
		// UFOFromPluto, bought and selected as vehicle 3, starts the run with 5 lives.
		PlayerPrefs.SetInt ("UFOFromPlutoIsBought", 1);
		PlayerPrefs.SetInt ("PlayerVehicle", 3);
		StartClearRun ();
		Assert.Equal (5, PersonController.Lives);
		// Running one part past a hit obstacle costs one life and adds a RebirthEffect clone to
		// the character, and the run goes on.
		RunTo (Place (Obstacle.ObstacleType.Obstacle) + 1);
		Assert.Equal (4, PersonController.Lives);
		Assert.NotNull (Runner.Character.Find ("RebirthEffect(Clone)"));
		int distance = Stats.Distance;
		Engine.RunFrames (30);
		Assert.False (PersonController.stopped);
		Assert.True (Stats.Distance > distance + 3);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void WithTheLastLifeLostTheRunnerFallsAndOneMoreLifeIsOffered ()
	{
		StartClearRun ();
		RunTo (Place (Obstacle.ObstacleType.Obstacle));
		Engine.RunFrames (6);
		Assert.True (PersonController.stopped);
		Assert.Equal (0, PersonController.Lives);
		float y = Runner.Person.position.y;
		int distance = Stats.Distance;
		Engine.RunFrames (30);
		Assert.True (Runner.Person.position.y < y);
		Assert.Equal (distance, Stats.Distance);
		Assert.True (Shows ("One More Life?") && Shows ("Yes") && Shows ("No"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void BottlesInARowAreCollectedWithRisingPitchAndGoBackToThePool ()
	{
		Coins = 10;
		StartClearRun ();
		int first = Place (Obstacle.ObstacleType.Alcohol);
		for (int i = 1; i < 3; i++)
			ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Alcohol, null, first + i);
		Obstacle bottle = PlacedOn (first);
		RunTo (first + 3);
		Assert.Equal (3, Stats.BottlesCount);
		Assert.Equal (13, Coins);
		var sounds = BottlesSoundsController.Instance.GetComponents<AudioSource> ();
		Assert.True (sounds.Take (3).All (s => s.isPlaying));
		// The first three AudioSources play at pitches 1, 1.1 and 1.2 (rounded to two places), one
		// step up for each bottle in the row.
		Assert.Equal (new[] { 1f, 1.1f, 1.2f }, sounds.Take (3).Select (s => (float)System.Math.Round (s.pitch, 2)));
		// A taken bottle is reparented under the pool (as its parent's parent) and moved to z
		// -1000, off the road.
		Assert.Equal (ObjectsPool.Instance.transform, bottle.transform.parent.parent);
		Assert.Equal (-1000f, bottle.transform.position.z);
		// Pulled straight from its part, a bottle goes under the pool.
		Obstacle next = PlacedOn (Place (Obstacle.ObstacleType.Alcohol));
		// Calling Pull directly, rather than having the runner take the bottle, makes the bottle a
		// direct child of the pool.
		ObjectsPool.Pull (next.transform);
		Assert.Equal (ObjectsPool.Instance.transform, next.transform.parent);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void EachPowerUpAttachesForItsStoreLevelsDurationWithIconBarAndEffect ()
	{
		StartClearRun ();
		var fx = Runner.specialEffects;
		var powerUps = new (Obstacle.ObstacleType, PowerUp.PowerUpType, string, SpecialEffect)[] {
			(Obstacle.ObstacleType.Claw, PowerUp.PowerUpType.TigerClaw, "[icon-lion]", fx.ShieldEffect),
			(Obstacle.ObstacleType.WineBooster, PowerUp.PowerUpType.WineBooster, "[icon-megabottle]", fx.WineBoosterEffect),
			(Obstacle.ObstacleType.GoldenStaff, PowerUp.PowerUpType.GoldenStaff, "[icon-golden-staff]", fx.MagnetEffect)
		};
		foreach (var (type, powerUpType, icon, effect) in powerUps) {
			// Passes 1 to the setter, then expects the taken power-up's duration to equal the
			// getter's value and to exceed 5 seconds.
			PowerUp.SetPowerUpDurationTimeForPowerUpType (powerUpType, 1);
			RunTo (Place (type) + 1);
			PowerUp powerUp = Runner.GetComponent<PowerUp> ();
			Assert.Equal (powerUpType, powerUp.powerUpType);
			Assert.Equal (PowerUp.GetPowerUpDurationTimeForPowerUpType (powerUpType), powerUp.duration);
			Assert.True (powerUp.duration > 5);
			Assert.True (Shows (icon));
			Assert.True (UIController.Instance.alcoholBar.foreground.enabled);
			Assert.True (effect.gameObject.activeSelf);
			// duration * 30 turns seconds into frames at 30 per second; for example, a 20-second
			// duration gives 600 frames, checked at 580 and again at 600.
			Engine.RunFrames ((int)(powerUp.duration * 30) - 20);
			Assert.True (Runner.IsPowerUp (powerUpType));
			Engine.RunFrames (20);
			Assert.False (Runner.IsPowerUp (powerUpType));
			Assert.False (Shows (icon) || effect.gameObject.activeSelf);
		}
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void TheMagnetCollectsBottlesInEveryLaneAndNothingElseUntilItEnds ()
	{
		Coins = 0;
		StartClearRun ();
		// Taking the GoldenStaff and then moving to lane -1 means the lane 0 bottles can only be
		// collected by the magnet.
		RunTo (Place (Obstacle.ObstacleType.GoldenStaff) + 1);
		Swipe ("left");
		int first = Place (Obstacle.ObstacleType.Alcohol);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Alcohol, null, first + 1);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Claw, null, first + 3);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Dragon, null, first + 5);
		Obstacle bottle = PlacedOn (first);
		RunTo (first + 7);
		Assert.True (Runner.IsPowerUp (PowerUp.PowerUpType.GoldenStaff));
		Assert.Equal (2, Coins);
		Assert.Equal (2, Stats.BottlesCount);
		Assert.Equal (-1000f, bottle.transform.position.z);
		Assert.False (Runner.IsPowerUp (PowerUp.PowerUpType.TigerClaw));
		Assert.Equal (1, PersonController.Lives);
		// Up to 1000 frames until the magnet wears off; after that, a bottle in lane 0 is out of
		// reach from lane -1 and coins stay at 2.
		for (int i = 0; i < 1000 && Runner.IsPowerUp (PowerUp.PowerUpType.GoldenStaff); i++)
			Engine.RunFrame ();
		RunTo (Place (Obstacle.ObstacleType.Alcohol) + 1);
		Assert.Equal (2, Coins);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void APowerUpReachedAsTheGameIsPausedIsTakenAfterResumeForItsWholeTime ()
	{
		StartClearRun ();
		BoxCollider claw = PlacedOn (Place (Obstacle.ObstacleType.Claw)).GetComponentInChildren<BoxCollider> ();
		BoxCollider body = Runner.GetComponent<BoxCollider> ();
		// Runs until the next frame's step takes the runner into the claw; the pause is touched in that frame.
		float step = 0;
		while (claw.bounds.min.z - body.bounds.max.z > step) {
			float z = body.bounds.max.z;
			Engine.RunFrame ();
			step = body.bounds.max.z - z;
		}
		Tap ("[pause-button]");
		// The pause tap's frames bring the body into the claw, yet the power-up is only taken
		// after Resume, and its duration is the full stored value.
		Assert.True (body.bounds.Intersects (claw.bounds));
		Engine.RunFrames (30);
		Assert.False (Runner.IsPowerUp (PowerUp.PowerUpType.TigerClaw));
		Tap ("Resume");
		Assert.True (Runner.IsPowerUp (PowerUp.PowerUpType.TigerClaw));
		Assert.Equal (PowerUp.GetPowerUpDurationTimeForPowerUpType (PowerUp.PowerUpType.TigerClaw), Runner.GetComponent<PowerUp> ().duration);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void ThePortalTurnsTheRunnerIntoTheRoosterClearsTheWayAndEndsAtAPortalEnd ()
	{
		StartClearRun ();
		PowerUp.SetPowerUpDurationTimeForPowerUpType (PowerUp.PowerUpType.WormHole, 1);
		int portal = Place (Obstacle.ObstacleType.Portal);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Obstacle, null, portal + 3);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Obstacle, null, portal + 20);
		Obstacle near = PlacedOn (portal + 3);
		// Holder carries the character model: Runner before the portal, a single Rooster child
		// while the wormhole lasts, and Runner again afterwards.
		Transform holder = Runner.Character.Find ("Holder");
		Assert.Equal ("Runner", holder.GetChild (0).name);
		RunTo (portal + 1);
		Assert.True (Runner.IsRooster);
		Assert.Equal (1, holder.childCount);
		Assert.StartsWith ("Rooster", holder.GetChild (0).name);
		Assert.Equal (PowerUp.GetPowerUpDurationTimeForPowerUpType (PowerUp.PowerUpType.WormHole), Runner.GetComponent<PowerUp> ().duration);
		Assert.True (Shows ("[icon-wormhole]"));
		// As the rooster, the way is cleared: the obstacle 3 parts on is sent to z -1000, and the
		// part 20 on is laid with no obstacle.
		Assert.Equal (-1000f, near.transform.position.z);
		Assert.Null (PlacedOn (portal + 20));
		for (int i = 0; i < 1000 && Runner.IsPowerUp (PowerUp.PowerUpType.WormHole); i++)
			Engine.RunFrame ();
		// When the wormhole ends, a PortalEnd is on the terrain, and one frame later the runner is
		// back in its normal form.
		Assert.Contains (TerrainController.Instance.GetComponentsInChildren<Obstacle> (), o => o.Type == Obstacle.ObstacleType.PortalEnd);
		Engine.RunFrame ();
		Assert.False (Runner.IsRooster);
		Assert.Equal (1, holder.childCount);
		Assert.StartsWith ("Runner", holder.GetChild (0).name);
		Assert.Equal (1, PersonController.Lives);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void InSurvivalModeAlcoholDrainsBottlesRefillItAndTheRunStopsAtZero ()
	{
		PlayerPrefs.SetInt ("SurvivalModeIsBought", 1);
		StartClearRun ("Survival Mode");
		Assert.True (GameController.IsSurvival);
		// After 150 frames, alcohol is between 75 and 85; it shows as rounded percentage text and
		// as bar progress of alcohol / 100.
		Engine.RunFrames (150);
		float alcohol = Runner.Alcohol;
		Assert.InRange (alcohol, 75f, 85f);
		Assert.Equal ("Alcohol: " + Mathf.RoundToInt (alcohol) + "%", Runner.alcoholText.text);
		Assert.Equal (alcohol / 100, UIController.Instance.alcoholBar.Progress, 3);
		Assert.True (Shows ("[bottle-icon]"));
		int bottle = Place (Obstacle.ObstacleType.Alcohol);
		RunTo (bottle);
		alcohol = Runner.Alcohol;
		RunTo (bottle + 1);
		// A bottle adds 18 to 20 points, measured from the part it stands on to the next.
		Assert.InRange (Runner.Alcohol, alcohol + 18, alcohol + 20);
		// Without further bottles, the run stops by itself within 1000 frames once alcohol reaches
		// 0.
		for (int i = 0; i < 1000 && !PersonController.stopped; i++)
			Engine.RunFrame ();
		Assert.True (PersonController.stopped);
		Assert.True (Runner.Alcohol <= 0);
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void PauseStopsTimeResumeGoesOnAndNewGameOrMainMenuAskFirst ()
	{
		StartClearRun ();
		Engine.RunFrames (30);
		Swipe ("left", 5);
		Tap ("[pause-button]");
		float time = Time.time;
		Vector3 position = Runner.Person.position;
		int distance = Stats.Distance;
		Engine.RunFrames (30);
		Assert.Equal (time, Time.time);
		Assert.Equal (position, Runner.Person.position);
		Assert.False (Shows ("[pause-button]"));
		Tap ("Resume");
		Assert.True (Shows ("[pause-button]"));
		Assert.Equal (distance, Stats.Distance);
		Engine.RunFrames (30);
		Assert.True (Stats.Distance > distance + 3);
		Assert.True (Runner.Person.position.z > position.z + 30);
		Assert.Equal (-4f, Runner.Person.localPosition.x, 2);
		// New Game and Main Menu both ask Wise Decision? first; No returns to the paused screen
		// with timeScale still 0, and asking again and answering Yes carries out the action.
		void AskAndSayNo (string button)
		{
			Tap ("[pause-button]");
			Tap (button);
			Assert.True (Shows ("Wise Decision?"));
			Tap ("No");
			Assert.False (Shows ("Wise Decision?"));
			Assert.True (Shows ("Resume"));
			Assert.Equal (0, Time.timeScale);
			Tap (button);
			Tap ("Yes");
		}
		AskAndSayNo ("New Game");
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, Stats.Distance);
		Engine.RunFrames (30);
		Assert.True (Stats.Distance > 3);
		AskAndSayNo ("Main Menu");
		Assert.Equal ("Menu", Application.loadedLevelName);
		Assert.True (Shows ("Play"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void TheDeathScreenShowsTheRunSharesAndPlayAgainRunsWithObstaclesFromThePool ()
	{
		StartClearRun ();
		int bottle = Place (Obstacle.ObstacleType.Alcohol);
		ObstaclesController.AddObstacleRequest (Obstacle.ObstacleType.Obstacle, null, bottle + 3);
		// One bottle, then a crash 3 parts on: the death screen must show 1 coin, multiplier 1 and
		// bottle + 3 metres.
		RunTo (bottle + 3);
		Engine.RunFrames (6);
		Tap ("No");
		Assert.True (Shows ("You can do much better!"));
		Assert.True (Shows (Stats.Score.ToString ("N0")) && Shows (bottle + 3 + " m"));
		Assert.True (Shows ("Coins:") && Shows ("1") && Shows ("Multiplier:") && Shows ("1 x"));
		var output = new System.IO.StringWriter ();
		System.IO.TextWriter console = System.Console.Out;
		// The share buttons print Tweet: and Share post: lines to the console, which is captured
		// here and restored in finally.
		System.Console.SetOut (output);
		try {
			Tap ("[twitter-share]");
			Tap ("[facebook-share]");
		} finally {
			System.Console.SetOut (console);
		}
		Assert.Contains ("Tweet:", output.ToString ());
		Assert.Contains ("Share post:", output.ToString ());
		Tap ("Play again");
		Assert.Equal (0, Stats.Distance);
		Assert.True (Shows ("[pause-button]"));
		// GodMode keeps the run alive through 1500 frames so the road keeps laying its own
		// obstacles; 300 frames of samples must then include both bottles and obstacles.
		Runner.GodMode = true;
		Engine.RunFrames (1500);
		var types = new HashSet<Obstacle.ObstacleType> ();
		for (int i = 0; i < 300; i++, Engine.RunFrame ())
			types.UnionWith (TerrainController.Instance.GetComponentsInChildren<Obstacle> ().Select (o => o.Type));
		Assert.Contains (Obstacle.ObstacleType.Alcohol, types);
		Assert.Contains (Obstacle.ObstacleType.Obstacle, types);
		Runner.GodMode = false;
		for (int i = 0; i < 3000 && !PersonController.stopped; i++)
			Engine.RunFrame ();
		Engine.RunFrames (2);
		Tap ("No");
		Tap ("Main Menu");
		Assert.Equal ("Menu", Application.loadedLevelName);
		Assert.True (Shows ("Play"));
		Assert.Empty (Engine.Errors);
	}

	[Fact]
	public void BigBiteCountsDoubleAchievementsWonThisGameMultiplyAndPowerUpsCountOverRuns ()
	{
		Engine.LoadScene ("Game");
		Stats.ReportBottle (true);
		Assert.Equal (2, Stats.BottlesCount);
		Assert.Equal (2, Coins);
		Assert.Equal (20, Stats.Score);
		// Reporting 1000 metres makes the multiplier 2, so a plain bottle now adds 20 to the
		// score.
		Stats.ReportDistance (1000);
		Assert.Equal (2, Stats.Multiplier);
		int score = Stats.Score;
		Stats.ReportBottle (false);
		Assert.Equal (score + 20, Stats.Score);
		for (int i = 0; i < 19; i++)
			Stats.ReportPowerUpTaken (PowerUp.PowerUpType.TigerClaw);
		// After reloading Game, 1000 metres leave the multiplier at 1. TigerClaw pickups still
		// count across games: the twentieth, taken in the new game, reports
		// CollectTigerClaw20Times and raises the multiplier to 2.
		Engine.LoadScene ("Game");
		Stats.ReportDistance (1000);
		Assert.Equal (1, Stats.Multiplier);
		Assert.DoesNotContain (AchievementsController.CollectTigerClaw20TimesId, Social.Reported);
		Stats.ReportPowerUpTaken (PowerUp.PowerUpType.TigerClaw);
		Assert.Contains (AchievementsController.CollectTigerClaw20TimesId, Social.Reported);
		Assert.Equal (2, Stats.Multiplier);
	}
}
