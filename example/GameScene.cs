// The game scene: the run's objects built in code with placeholder inspector values. Rects are in the
// 360x640 design screen of Tools. The road's top is y 0; the runner flies at PersonY above it.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class GameScene
{
	/// <summary>
	/// The runner's height above the road top. The camera marker, the person body and the obstacle
	/// box heights are all measured against it.
	/// </summary>
	const float PersonY = 6f;
	/// <summary>
	/// Spacing of the lane centres: with stripes -1 to 1, the lanes sit at x -4, 0 and 4, the
	/// positions where Arc puts its three boxes.
	/// </summary>
	const float StripeWidth = 4f;
	// User layers, as the project's layer settings name them.
	const int BottleLayer = 8;
	/// <summary>
	/// Must differ from BottleLayer: the loop after the magnet box makes this layer ignore every
	/// layer except BottleLayer.
	/// </summary>
	const int MagnetLayer = 9;

	/// <summary>
	/// The order matters. SpeedProperties' camera marker is read when FollowingCamera is placed,
	/// and the Prefabs root exists before any template is built under it.
	/// </summary>
	public static void Build ()
	{
		// Speeds, heights and the camera's and runner's start.
		var speed = new GameObject ("SpeedProperties").AddComponent<SpeedProperties> ();
		speed.forwardMinMovingSpeed = 40f;
		speed.forwardMaxMovingSpeed = 80f;
		speed.speedIncreasingTime = 60f;
		speed.movingUpTime = 0.8f;
		speed.movingDownTime = 0.8f;
		speed.movingUpAltitude = 4f;
		// From PersonY 6, going up 4 reaches y 10 and going down 2 reaches y 4 above the road; the
		// obstacle boxes below are sized against these offsets.
		speed.movingDownAltitude = -2f;
		speed.movingUpXRotation = -15f;
		speed.movingDownXRotation = 15f;
		speed.cameraDeltaY = -2f;
		// 4 above the runner and 8 behind, pitched 20 degrees down; FollowingCamera copies this
		// position and rotation.
		speed.cameraTransform = Marker ("CameraPosition", new Vector3 (0, PersonY + 4, -8), Quaternion.Euler (20, 0, 0));
		speed.personTransform = Marker ("PersonPosition", new Vector3 (0, PersonY, 0), Quaternion.identity);

		var sounds = new GameObject ("SoundsProperties").AddComponent<SoundsProperties> ();
		sounds.magnetSound = Clip ("magnet");
		sounds.tigerPowerSound = Clip ("tiger-power");
		sounds.bottleHugeSound = Clip ("bottle-huge");
		sounds.roosterSound = Clip ("rooster");
		sounds.ohhFailedSound = Clip ("ohh-failed");
		sounds.yahooJumppingSound = Clip ("yahoo");
		sounds.hopaaJumppingSound = Clip ("hopaa");
		sounds.rebirthAudio = Clip ("rebirth");
		sounds.bottlesSound = Clip ("bottle");
		sounds.music = Clip ("music");
		sounds.runMusic = Clip ("run");
		sounds.funMusic = Clip ("fun-music");

		var characters = new GameObject ("CharactersProperties").AddComponent<CharactersProperties> ();
		characters.MinFallShifted = 1f;
		characters.MaxFallShifted = 3f;

		var audio = new GameObject ("AudioController").AddComponent<AudioController> ();
		audio.listener = audio.gameObject.AddComponent<AudioListener> ();
		new GameObject ("AchievementsController").AddComponent<AchievementsController> ();
		new GameObject ("StatsController").AddComponent<StatsController> ();
		var bottlesSounds = new GameObject ("BottlesSoundsController").AddComponent<BottlesSoundsController> ();
		bottlesSounds.sourcesCount = 4;
		bottlesSounds.deltaPitch = 0.1f;
		var input = new GameObject ("InputController").AddComponent<InputController> ();
		new GameObject ("Buildings").AddComponent<BuildingsController> ();

		// Prefabs: kept under an inactive root, copied when needed.
		Transform prefabs = new GameObject ("Prefabs").transform;
		// Deactivated before anything is added, so the templates under it neither update nor
		// render; only copies of them take part in the run.
		prefabs.gameObject.SetActive (false);
		Transform runnerModel = Character ("Runner", prefabs);
		// These two roots fill game.characters, so their names, Runner and Rooster, are the keys
		// ChangeCharacterOnScene matches.
		Transform roosterModel = Character ("Rooster", prefabs);
		Transform rebirthEffect = Child ("RebirthEffect", prefabs, Vector3.zero);

		// The runner's rig as PersonController looks it up.
		var player = new GameObject ("Player");
		var person = player.AddComponent<PersonController> ();
		player.AddComponent<ResettableObject> ();
		Transform personBody = Child ("Person", player.transform, new Vector3 (0, PersonY, 0));
		personBody.gameObject.AddComponent<ResettableObject> ();
		Transform character = Child ("Character", personBody, Vector3.zero);
		// ChangeCharacterOnScene finds Holder under Character and replaces Holder's child 0, so
		// this model must stay Holder's first child.
		Character ("Runner", Child ("Holder", character, Vector3.zero));
		Transform effects = Child ("SpecialEffects", character, new Vector3 (0, 0, 1));
		// Half a unit above the body, for the first-person view; FollowingCamera serves the
		// third-person view.
		var personCamera = Child ("PersonCamera", personBody, new Vector3 (0, 0.5f, 0)).gameObject.AddComponent<Camera> ();
		// Child sets localPosition, and Player stays at the origin, so the camera lands on the
		// marker's world position (0, 10, -8).
		Transform followingCamera = Child ("FollowingCamera", player.transform, speed.cameraTransform.position);
		followingCamera.rotation = speed.cameraTransform.rotation;
		followingCamera.gameObject.AddComponent<ResettableObject> ();
		var flash = new GameObject ("Flash");
		flash.AddComponent<GUITexture> ().texture = Tex ("flash");
		flash.SetActive (false);

		var ui = new GameObject ("UI").AddComponent<UIController> ();
		Transform inGameMenu = Child ("InGameMenu", ui.transform, Vector3.zero);
		// A GUIText's position is in viewport fractions, so (0.5, 0.85) centres it horizontally
		// near the top of the screen.
		var alcoholText = Child ("AlcoholText", inGameMenu, new Vector3 (0.5f, 0.85f, 0)).gameObject.AddComponent<GUIText> ();
		alcoholText.font = new Font ();
		alcoholText.anchor = TextAnchor.MiddleCenter;

		person.person = personBody;
		person.followingCamera = followingCamera.gameObject.AddComponent<Camera> ();
		person.personCamera = personCamera;
		person.inputController = input;
		person.asideMovingSpeed = 3f;
		person.stripeWidth = StripeWidth;
		// Stripe indices -1 to 1, multiplied by StripeWidth 4, give the three lanes at x -4, 0 and
		// 4.
		person.minStripe = -1;
		person.maxStripe = 1;
		person.followingCameraCoeficient = 0.5f;
		person.followingCameraSmoothRate = 5;
		person.collideRadius = 2f;
		person.alcoholDecSpeed = 4f;
		person.flashTexture = flash.transform;
		person.alcoholText = alcoholText;
		// The magnet: a trigger across the three lanes, above and below the runner and longer than its box.
		SpecialEffect magnet = Effect ("GoldenStaffEffect", effects, "~ golden staff ~");
		magnet.gameObject.layer = MagnetLayer;
		var magnetBox = magnet.gameObject.AddComponent<BoxCollider> ();
		magnetBox.isTrigger = true;
		// Width 6 × 4 = 24, so the box reaches x ±12, eight units past the outer lane centres; it
		// is 16 high and 16 long, centred on the effect.
		magnetBox.size = new Vector3 (6 * StripeWidth, 16, 16);
		// The project's physics settings: the magnet's layer meets the bottles' layer alone.
		for (int layer = 0; layer < 32; layer++)
			Physics.IgnoreLayerCollision (MagnetLayer, layer, layer != BottleLayer);
		// The three effects start inactive, since Effect deactivates them. RebirthEffect is the
		// template under the inactive Prefabs root, not a child of SpecialEffects.
		person.specialEffects = new PersonController.SpecialEffectsInfo {
			MagnetEffect = magnet,
			ShieldEffect = Effect ("TigerClawEffect", effects, "~ tiger claw ~"),
			WineBoosterEffect = Effect ("WineBoosterEffect", effects, "~ big bite ~"),
			RebirthEffect = rebirthEffect
		};

		// The HUD and the menus.
		ui.inGameSkin = Resources.Load ("DM_GUI_In-Game_Menu_Skin") as GUISkin;
		ui.menuSkin = Resources.Load ("DM_GUI_Menu_Skin") as GUISkin;
		ui.cameraButton = Tex ("camera-button");
		ui.cameraButtonRect = new Rect (-145, 10, 50, 50);
		ui.pauseButton = Tex ("pause-button");
		ui.pauseButtonRect = new Rect (300, -285, 50, 50);
		ui.goldenStaffIcon = Resources.Load ("icon-golden-staff") as Texture2D;
		ui.wormholeIcon = Resources.Load ("icon-wormhole") as Texture2D;
		ui.wineBoosterIcon = Resources.Load ("icon-megabottle") as Texture2D;
		ui.tigerClawIcon = Resources.Load ("icon-lion") as Texture2D;
		ui.bottleIcon = Tex ("bottle-icon");
		ui.powerUpIconRect = new Rect (0, 10, 50, 50);
		ui.bottleIconRect = new Rect (0, 10, 50, 50);
		// Position and width are screen fractions, like the alcohol text. Both bar textures sit
		// under InGameMenu.
		ui.alcoholBar = new UIController.ProgressBar {
			position = new Vector3 (0.5f, 0.9f, 0),
			width = 0.3f,
			background = Child ("AlcoholBarBackground", inGameMenu, Vector3.zero).gameObject.AddComponent<GUITexture> (),
			foreground = Child ("AlcoholBarForeground", inGameMenu, Vector3.zero).gameObject.AddComponent<GUITexture> ()
		};
		ui.inGameMenu = inGameMenu;
		ui.pausedMenu = Menu ("PauseMenu", "Paused", ui.transform);
		// Menu also fills dialogParams, which SuggestMoreLivePanel needs when it opens the
		// one-more-life dialog on this screen.
		ui.deathScreenMenu = Menu ("DeathScreenMenu", "Game Over", ui.transform);
		ui.pauseButtonsPos = new Vector2 (0, 330);
		ui.buttonsSize = new Vector2 (150, 45);
		ui.buttonsPaddingY = 60;
		ui.pauseMenuLeftTextRect = new Rect (-60, 150, 120, 30);
		ui.pauseMenuRightTextRect = new Rect (60, 150, 120, 30);
		ui.pauseMenuTextPadding = 35;
		ui.deathScreenTextRect = new Rect (0, 90, 300, 40);
		ui.deathScreenScoreRect = new Rect (0, 135, 300, 40);
		ui.deathScreenLeftTextRect = new Rect (-60, 190, 120, 30);
		ui.deathScreenRightTextRect = new Rect (60, 190, 120, 30);
		ui.deathScreenTextPadding = 35;
		ui.deathScreenTextFont = new Font ();
		ui.deathScreenScoreFont = Resources.Load ("Mido-score") as Font;
		ui.Rightfont = Resources.Load ("Mido-score") as Font;
		ui.deathScreenTwitterButton = Resources.Load ("twitter-share") as Texture2D;
		ui.deathScreenTwitterRect = new Rect (-40, 520, 60, 60);
		ui.deathScreenFacebookButton = Resources.Load ("facebook-share") as Texture2D;
		ui.deathScreenFacebookRect = new Rect (40, 520, 60, 60);

		new GameObject ("AdManager").AddComponent<AdManager> ();
		var game = new GameObject ("GameController").AddComponent<GameController> ();
		// Holds the templates, not the live model; ChangeCharacterOnScene instantiates a copy of
		// the entry whose name matches.
		game.characters = new[] { runnerModel, roosterModel };
		person.gameController = game;

		// The pool outlives the scene (ObjectsPool keeps itself): made once.
		if (Object.FindObjectOfType<ObjectsPool> () == null) {
			// Built only when no pool exists, so a later rebuild of this scene reuses the first
			// pool and its slots.
			var pool = new GameObject ("ObjectsPool").AddComponent<ObjectsPool> ();
			// The private objs array gets 14 slots, one for each entry of obstacles.prefabs and
			// obstacles.quantities below; these three counts must change together.
			typeof (ObjectsPool).GetField ("objs", BindingFlags.NonPublic | BindingFlags.Instance).SetValue (pool, new Transform[14]);
		}
		var obstacles = new GameObject ("ObstaclesController").AddComponent<ObstaclesController> ();
		Transform bottle = PoolPrefab ("Bottle", prefabs, Obstacle.ObstacleType.Alcohol, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, new Vector3 (2, 2, 1), 0.5f);
		// Root, then body (child 0), then Collider is the path PoolPrefab and Trigger build.
		// Putting this trigger on BottleLayer lets the magnet box meet bottles.
		bottle.GetChild (0).Find ("Collider").gameObject.layer = BottleLayer;
		// What a jump must not clear reaches 8.5 above the runner's height, past the top of a jump (4 up).
		obstacles.prefabs = new[] {
			bottle,
			PoolPrefab ("ObstacleUp", prefabs, Obstacle.ObstacleType.Obstacle, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, new Vector3 (14, 2, 1), -0.5f),
			PoolPrefab ("ObstacleDown", prefabs, Obstacle.ObstacleType.Obstacle, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Down, new Vector3 (14, 8, 1), 4.5f),
			PoolPrefab ("ObstacleAside", prefabs, Obstacle.ObstacleType.Obstacle, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.Aside, new Vector3 (2, 10, 1), 3.5f),
			Arc (prefabs),
			Dragon (prefabs),
			CrossingDragon ("DragonRight", prefabs, Obstacle.ObstacleType.DragonRight, 12),
			CrossingDragon ("DragonLeft", prefabs, Obstacle.ObstacleType.DragonLeft, -12),
			DragonsFire (prefabs),
			PoolPrefab ("Claw", prefabs, Obstacle.ObstacleType.Claw, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, new Vector3 (2, 2, 1), 0.5f),
			PoolPrefab ("Portal", prefabs, Obstacle.ObstacleType.Portal, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, new Vector3 (2, 2, 1), 0.5f),
			PoolPrefab ("WineBooster", prefabs, Obstacle.ObstacleType.WineBooster, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, new Vector3 (2, 2, 1), 0.5f),
			PoolPrefab ("GoldenStaff", prefabs, Obstacle.ObstacleType.GoldenStaff, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.None, new Vector3 (2, 2, 1), 0.5f),
			PoolPrefab ("PortalEnd", prefabs, Obstacle.ObstacleType.PortalEnd, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.None, Vector3.zero, 0)
		};
		// Matched to prefabs by index: 20 bottles, 3 each of ObstacleUp, ObstacleDown,
		// ObstacleAside and Dragon, and a single PortalEnd.
		obstacles.quantities = new[] { 20, 3, 3, 3, 2, 3, 2, 2, 2, 2, 2, 2, 2, 1 };
		person.terrainController = new GameObject ("Terrain").AddComponent<TerrainController> ();
	}

	static Texture2D Tex (string name)
	{
		// A blank 64×64 texture that carries only the asset's name.
		return new Texture2D (64, 64) { name = name };
	}

	static AudioClip Clip (string name)
	{
		// 44100 samples on one channel at 44100 Hz: a one-second mono clip, not streamed, named
		// after its sound.
		return AudioClip.Create (name, 44100, 1, 44100, false);
	}

	static Transform Marker (string name, Vector3 position, Quaternion rotation)
	{
		// Not parented, so its position and rotation are world values.
		Transform t = new GameObject (name).transform;
		t.position = position;
		t.rotation = rotation;
		return t;
	}

	static Transform Child (string name, Transform parent, Vector3 localPosition)
	{
		Transform t = new GameObject (name).transform;
		// Passing false keeps the object's local values rather than its world pose, so the
		// localPosition set next is relative to the parent.
		t.SetParent (parent, false);
		t.localPosition = localPosition;
		return t;
	}

	// A character: name/ModelHolder/Model (Animation) with its Renderer as child 1.
	static Transform Character (string name, Transform parent)
	{
		Transform root = Child (name, parent, Vector3.zero);
		Transform model = Child ("Model", Child ("ModelHolder", root, Vector3.zero), Vector3.zero);
		model.gameObject.AddComponent<Animation> ();
		// Created before Mesh, so Mesh becomes child 1, the index at which the model's Renderer is
		// expected.
		Child ("Skeleton", model, Vector3.zero);
		Child ("Mesh", model, Vector3.zero).gameObject.AddComponent<MeshRenderer> ();
		return root;
	}

	static SpecialEffect Effect (string name, Transform parent, string text)
	{
		Transform t = Child (name, parent, Vector3.zero);
		var label = t.gameObject.AddComponent<GUIText> ();
		label.text = text;
		// Deactivated before SpecialEffect is added, so in Unity that component's Awake waits
		// until the effect is first switched on.
		t.gameObject.SetActive (false);
		return t.gameObject.AddComponent<SpecialEffect> ();
	}

	static Transform Menu (string name, string header, Transform parent)
	{
		var screen = Child (name, parent, Vector3.zero).gameObject.AddComponent<MenuScreen> ();
		screen.menuSkin = Resources.Load ("DM_GUI_Menu_Skin") as GUISkin;
		screen.background = Tex ("menu-background");
		screen.clouds = new List<MenuScreen.MenuCloud> ();
		screen.header = new MenuScreen.MenuText { font = new Font (), position = new Vector2 (0.5f, 0.97f), text = header };
		screen.scrollSmoothness = 4;
		// As MenuScreen.Start sets them, for a dialog shown before the menu's first frame.
		screen.dialogParams = new MenuScreen.DialogParams {
			MenuSkin = Resources.Load ("DM_GUI_Menu_Skin") as GUISkin,
			InGameMenu = Resources.Load ("DM_GUI_In-Game_Menu_Skin") as GUISkin,
			LabelRect = new Rect (0, 100, 250, 50),
			MessageRect = new Rect (0, 165, 180, 100),
			ButtonsRect = new Rect (45, 280, 85, 25),
			FrameRect = new Rect (0, 60, 300, 320),
			Frame = Resources.Load ("dialog-frame") as Texture2D
		};
		return screen.transform;
	}

	// A pool prefab: its root sits at ObjectsPool's pulled position; its one child holds the Obstacle;
	// trigger colliders are that child's children, in the middle of the part along the road.
	static Transform PoolPrefab (string name, Transform parent, Obstacle.ObstacleType type, Obstacle.ObstacleWidth width, Obstacle.ObstacleAvoidWay avoidWay, Vector3 size, float centerY)
	{
		// Root and body share the name. The root carries the pulled z of -1000, and the body stays
		// at the root's origin.
		Transform root = Child (name, parent, new Vector3 (0, 0, -1000));
		Transform body = Child (name, root, Vector3.zero);
		var obstacle = body.gameObject.AddComponent<Obstacle> ();
		obstacle.Type = type;
		// Every pool prefab starts at CharacterLevel; DragonsFire later switches its own to
		// OnGround.
		obstacle.Position = Obstacle.ObstaclePosition.CharacterLevel;
		obstacle.Width = width;
		obstacle.AvoidWay = avoidWay;
		body.gameObject.AddComponent<ResettableObject> ();
		// A zero size means no collider: Arc builds its own boxes, and PortalEnd has none.
		if (size != Vector3.zero)
			Trigger ("Collider", body, new Vector3 (0, 0, TerrainController.PartLength / 2), size, centerY);
		return root;
	}

	static void Trigger (string name, Transform parent, Vector3 localPosition, Vector3 size, float centerY)
	{
		var box = Child (name, parent, localPosition).gameObject.AddComponent<BoxCollider> ();
		box.isTrigger = true;
		box.size = size;
		// Only y is offset. Example: ObstacleDown's size.y of 8 with centerY 4.5 spans 0.5 to 8.5
		// above the body.
		box.center = new Vector3 (0, centerY, 0);
	}

	// Blocks every lane but the one left free (its box and plane off).
	static Transform Arc (Transform parent)
	{
		Transform root = PoolPrefab ("Arc", parent, Obstacle.ObstacleType.Arc, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Aside, Vector3.zero, 0);
		Transform holder = Child ("ModelHolder", root.GetChild (0), new Vector3 (0, 0, TerrainController.PartLength / 2));
		for (int i = 1; i <= 3; i++) {
			// i runs from 1 to 3, so (i - 2) × 4 gives x -4, 0 and 4: one box and one plane per
			// lane, named box1 to box3 and plane01 to plane03.
			Trigger ("box" + i, holder, new Vector3 ((i - 2) * StripeWidth, 0, 0), new Vector3 (2, 10, 1), 3.5f);
			Child ("plane0" + i, holder, new Vector3 ((i - 2) * StripeWidth, 0, 0));
		}
		return root;
	}

	// Stands in one lane.
	static Transform Dragon (Transform parent)
	{
		Transform root = PoolPrefab ("Dragon", parent, Obstacle.ObstacleType.Dragon, Obstacle.ObstacleWidth.OneStripe, Obstacle.ObstacleAvoidWay.Aside, new Vector3 (2, 10, 1), 3.5f);
		root.GetChild (0).gameObject.AddComponent<DragonController> ();
		return root;
	}

	// Crosses the road from acrossStartX when the runner comes near: jump over it.
	static Transform CrossingDragon (string name, Transform parent, Obstacle.ObstacleType type, float acrossStartX)
	{
		// The 2-high box centred at -0.5 spans -1.5 to 0.5 around the runner's height, well below
		// a jump's top of 4.
		Transform root = PoolPrefab (name, parent, type, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, new Vector3 (2, 2, 1), -0.5f);
		GameObject body = root.GetChild (0).gameObject;
		// 12 or -12 is three lane widths out, beyond the outer lanes at ±4.
		body.AddComponent<DragonController> ().acrossStartX = acrossStartX;
		// Starts disabled; DragonController.Update enables it once the dragon is more than 0 and
		// less than 28 ahead of the runner.
		body.AddComponent<ConstantMotion> ().enabled = false;
		return root;
	}

	// Fire from the road up to the runner's height: jump over it.
	static Transform DragonsFire (Transform parent)
	{
		// The 6-high box centred at 2.75 spans -0.25 to 5.75 above the body's height.
		Transform root = PoolPrefab ("DragonsFire", parent, Obstacle.ObstacleType.DragonsFire, Obstacle.ObstacleWidth.AllStripes, Obstacle.ObstacleAvoidWay.Up, new Vector3 (14, 6, 1), 2.75f);
		Transform body = root.GetChild (0);
		// Replaces the CharacterLevel position PoolPrefab set; DragonsFireController.SetRoadHeight
		// moves this body's local y.
		body.GetComponent<Obstacle> ().Position = Obstacle.ObstaclePosition.OnGround;
		body.gameObject.AddComponent<DragonsFireController> ();
		return root;
	}
}
