// The menu scene: its objects built in code with placeholder inspector values. Rects are in the
// 360x640 design screen of Tools; x is measured from the screen's centre unless a caller says not.
using System.Collections.Generic;
using UnityEngine;

public static class MenuScene
{
	public static void Build ()
	{
		// Kept across scenes; a second copy destroys itself in Awake.
		new GameObject ("GetBillingStatus").AddComponent<GetBillingStatus> ();
		var select = new GameObject ("SelectModeSceneController").AddComponent<SelectModeSceneController> ();
		select.menuSkin = new GUISkin ();
		var audio = new GameObject ("AudioController").AddComponent<AudioController> ();
		audio.listener = audio.gameObject.AddComponent<AudioListener> ();
		new GameObject ("AchievementsController").AddComponent<AchievementsController> ();
		new GameObject ("StatsController").AddComponent<StatsController> ();

		select.mainMenu = NewScreen ("MainMenu", "Main Menu", 0f).gameObject;
		select.optionsMenu = BuildOptions ();
		select.storeMenu = BuildStore ();
		select.bottlesMenu = BuildBottles ();
	}

	static Texture2D Tex (string name)
	{
		return new Texture2D (64, 64) { name = name };
	}

	static MenuScreen NewScreen (string name, string header, float scrollHeight)
	{
		var screen = new GameObject (name).AddComponent<MenuScreen> ();
		screen.menuSkin = new GUISkin ();
		screen.background = Tex ("menu-background");
		screen.cloudsSize = 0.002f;
		screen.clouds = new List<MenuScreen.MenuCloud> {
			new MenuScreen.MenuCloud { image = Tex ("cloud"), speed = 0.02f, startingPos = new Vector2 (0.1f, 0.85f) },
			new MenuScreen.MenuCloud { image = Tex ("cloud"), speed = 0.03f, startingPos = new Vector2 (0.6f, 0.75f) }
		};
		screen.header = new MenuScreen.MenuText { font = new Font (), position = new Vector2 (0.5f, 0.97f), text = header };
		screen.scrollSmoothness = 4;
		screen.scrollViewRect = new Rect (0f, 130f, 360f, 430f);
		screen.scrollHeight = scrollHeight;
		return screen;
	}

	static GameObject BuildOptions ()
	{
		var options = NewScreen ("OptionsMenu", "Options", 0f).gameObject.AddComponent<OptionsController> ();
		options.menuSkin = new GUISkin ();
		options.optionsMenuSkin = new GUISkin ();
		options.optionsPos = new Vector2 (0f, 150f);
		options.optionsPadding = new Vector2 (84f, 70f);
		options.sliderThumbSize = 20f;
		options.backButtonRect = new Rect (0f, 560f, 150f, 50f);
		return options.gameObject;
	}

	static GameObject BuildStore ()
	{
		// A store row: icon and name on the left, level lamps below the name, price and Buy on the
		// right; a checked row grows to show its description.
		var info = new StoreMenuController.StoreButtonInfo {
			backgroundRect = new Rect (0f, 0f, 340f, 70f),
			iconRect = new Rect (15f, 8f, 54f, 54f),
			nameRect = new Rect (80f, 4f, 165f, 28f),
			levelIconRect = new Rect (80f, 40f, 18f, 18f),
			levelIconPaddingX = 22f,
			descriptionRect = new Rect (80f, 36f, 175f, 30f),
			bottlesRect = new Rect (250f, 4f, 70f, 28f),
			bottleIconRect = new Rect (322f, 8f, 22f, 22f),
			buyButtonRect = new Rect (260f, 36f, 80f, 30f)
		};
		var checkedInfo = new StoreMenuController.StoreButtonInfo {
			backgroundRect = new Rect (0f, 0f, 340f, 100f),
			iconRect = info.iconRect,
			nameRect = info.nameRect,
			levelIconRect = info.levelIconRect,
			levelIconPaddingX = info.levelIconPaddingX,
			descriptionRect = new Rect (80f, 66f, 250f, 30f),
			bottlesRect = info.bottlesRect,
			bottleIconRect = info.bottleIconRect,
			buyButtonRect = info.buyButtonRect
		};
		var store = NewScreen ("StoreMenu", "Store", 860f).gameObject.AddComponent<StoreMenuController> ();
		store.menuSkin = new GUISkin ();
		store.inGameSkin = Resources.Load ("DM_GUI_In-Game_Menu_Skin") as GUISkin;
		store.optionsSkin = new GUISkin ();
		store.bottlesFont = Resources.Load ("Mido-score") as Font;
		store.buttonNameFont = new Font ();
		store.descriptionFont = new Font ();
		// Coin total and its icon measured from the top left; Get Coins at the top right.
		store.bottlesRect = new Rect (20f, 40f, 150f, 35f);
		store.bottlesIconRect = new Rect (175f, 40f, 35f, 35f);
		store.getBottlesButtonRect = new Rect (110f, 40f, 120f, 35f);
		store.bannerRect = new Rect (0f, 80f, 300f, 45f);
		store.backButtonRect = new Rect (0f, 575f, 150f, 45f);
		store.labelsRect = new Rect (0f, 0f, 300f, 40f);
		store.buttonsInfo = info;
		store.buttonsCheckedInfo = checkedInfo;
		store.labelsBottomPadding = 42f;
		store.labelsTopPadding = 85f;
		store.buttonsPadding = 75f;
		store.buttonBackground = Tex ("store-row");
		store.iconBackground = Tex ("icon-background");
		store.bottleIcon = Tex ("coin");
		store.levelIconOn = Tex ("level-on");
		store.levelIconOff = Tex ("level-off");
		store.bannerTexture = Tex ("store-banner");
		store.customGUIStyle = new GUIStyle { normal = { background = store.bannerTexture } };
		return store.gameObject;
	}

	static GameObject BuildBottles ()
	{
		var bottles = NewScreen ("BottlesMenu", "Coins", 0f).gameObject.AddComponent<BottlesMenuController> ();
		bottles.menuSkin = new GUISkin ();
		bottles.optionsSkin = new GUISkin ();
		bottles.inGameSkin = Resources.Load ("DM_GUI_In-Game_Menu_Skin") as GUISkin;
		bottles.buttonBackground = Tex ("coins-row");
		bottles.buttonNameFont = new Font ();
		// The list starts 80 down (BottlesMenuController). A coin pack row: name on the left, coins
		// over price in the middle, Buy on the right; the banner sits below the list.
		bottles.buttonsInfo = new BottlesMenuController.BottlesButtonInfo {
			backgroundRect = new Rect (0f, 0f, 340f, 70f),
			iconRect = new Rect (-140f, 10f, 50f, 50f),
			iconPadding = new Rect (0f, 0f, 10f, 0f),
			nameRect = new Rect (-90f, 5f, 150f, 30f),
			bottlesRect = new Rect (30f, 5f, 80f, 30f),
			priceRect = new Rect (30f, 37f, 80f, 28f),
			priceFont = new Font (),
			buyButtonRect = new Rect (120f, 17f, 80f, 36f)
		};
		bottles.seriesInfo = new MenuScreen.ButtonsSeriesInfo {
			labelRect = new Rect (0f, 0f, 300f, 40f),
			labelBottomPadding = 45f,
			labelTopPadding = 20f,
			buttonsPadding = new Rect (0f, 0f, 0f, 80f)
		};
		bottles.bannerRect = new Rect (0f, 520f, 300f, 45f);
		bottles.backButtonRect = new Rect (0f, 575f, 150f, 45f);
		bottles.customGUIStyle = new GUIStyle { normal = { background = Tex ("coins-banner") } };
		return bottles.gameObject;
	}
}
