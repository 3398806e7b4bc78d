/*
 * Switches the menu scene between four screen objects, activating only the one that matches the
 * chosen UIType, and draws the main menu's buttons with immediate-mode GUI while that screen is
 * current. Start shows the main menu. Store and Options switch screens through SetUiType, while
 * Play and Survival Mode record the mode in GameController and load the Game scene.
 */
using UnityEngine;

/// <summary>
/// The menu scene's controller: shows one screen object at a time and draws the main menu.
/// </summary>
public class SelectModeSceneController : MonoBehaviour {
	public enum UIType {
		MainMenu,
		StoreMenu,
		BottlesMenu,
		OptionsMenu
	}

	public static SelectModeSceneController Instance;

	public GUISkin menuSkin;
	public GameObject mainMenu;
	public GameObject storeMenu;
	public GameObject bottlesMenu;
	public GameObject optionsMenu;

	public UIType CurrentType {
		get;
		private set;
	}

	void Awake () {
		Instance = this;
	}

	void Start () {
		SetUiType (UIType.MainMenu);
	}

	/// <summary>
	/// Each screen is active only when it equals type, so one call also hides the others;
	/// CurrentType then gates OnGUI.
	/// </summary>
	public void SetUiType (UIType type) {
		mainMenu.SetActive (type == UIType.MainMenu);
		storeMenu.SetActive (type == UIType.StoreMenu);
		bottlesMenu.SetActive (type == UIType.BottlesMenu);
		optionsMenu.SetActive (type == UIType.OptionsMenu);
		CurrentType = type;
	}

	void OnGUI () {
		if (CurrentType != UIType.MainMenu)
			return;
		GUI.skin = menuSkin;
		GUI.skin.button.fontSize = MenuFontController.getFontSize ();
		// Buttons stack 70 design units apart from 200, so Store sits at 270, or at 340 when
		// Survival is shown; x 0 with the default centring centres each one.
		float y = 200f;
		if (AudioController.ButtonSound (Tools.ScaledRect (0f, y, 200f, 50f), "Play"))
			StartRun (false);
		// Survival Mode is offered once it is bought in the store.
		if (PlayerPrefs.GetInt ("SurvivalModeIsBought", 0) != 0) {
			y += 70f;
			if (AudioController.ButtonSound (Tools.ScaledRect (0f, y, 200f, 50f), "Survival Mode"))
				StartRun (true);
		}
		y += 70f;
		if (AudioController.ButtonSound (Tools.ScaledRect (0f, y, 200f, 50f), "Store"))
			SetUiType (UIType.StoreMenu);
		y += 70f;
		if (AudioController.ButtonSound (Tools.ScaledRect (0f, y, 200f, 50f), "Options"))
			SetUiType (UIType.OptionsMenu);
	}

	void StartRun (bool survival) {
		// IsSurvival is a static field on GameController, so the value outlives this scene when
		// Game loads.
		GameController.IsSurvival = survival;
		Application.LoadLevel ("Game");
	}
}
