using System;
using System.Collections.Generic;
using UnityEngine;
using SA.Review;
using DarkTonic.MasterAudio;
using SA.Pattern;
using UnityEngine.Advertisements;
using SA.Analytics.Google;
using UnityEngine.Analytics;

public class UIController : MonoBehaviour {
	public enum UIType {
		InGame = 0,
		Pause = 1,
		DeathScreen = 2,
		None = 10,
	}
	
	[Serializable]
	public class ProgressBar {
		public Vector3 position = new Vector3(0, 0, 0);
		public float width = 1f;
		public GUITexture background;
		public GUITexture foreground;
		
		private float progress = 0;
		
		public float Progress {
			get {
				return progress;
			}
			set {
				progress = value;
				
				background.transform.localScale = new Vector3(width, background.transform.localScale.y, background.transform.localScale.z);
				foreground.transform.localPosition = new Vector3(position.x, position.y, position.z + 1);
				foreground.transform.localPosition = new Vector3(position.x + (width * progress / 2f - width / 2f), position.y, position.z + 1);
				foreground.transform.localScale = new Vector3(width * progress, foreground.transform.localScale.y, foreground.transform.localScale.z);
			}
		}
		
		public void Show() {
			background.enabled = true;
			foreground.enabled = true;
		}
		
		public void Hide() {
			background.enabled = false;
			foreground.enabled = false;
		}
	}
	
	
	public GUISkin inGameSkin;
	public GUISkin menuSkin;
	
	
	public Texture2D cameraButton;
	public Rect cameraButtonRect;
	
	
	public Texture2D pauseButton;
	public Rect pauseButtonRect;
	
	
	public Texture2D goldenStaffIcon;
	public Texture2D wormholeIcon;
	public Texture2D wineBoosterIcon;
	public Texture2D tigerClawIcon;
	public Texture2D bottleIcon;
	
	public Rect powerUpIconRect;
	public Rect bottleIconRect;
	
	
	public ProgressBar alcoholBar;
	
	
	public Transform inGameMenu;
	public Transform pausedMenu;
	public Transform deathScreenMenu;
	
	public static UIController Instance;
	
	
	// Dead screen
	
	public Rect pauseMenuRightTextRect;
	public Rect pauseMenuLeftTextRect;
	public float pauseMenuTextPadding = 20f;
	
	public Rect deathScreenTextRect;
	public Font deathScreenTextFont;
	public Font Rightfont;
	public Rect deathScreenScoreRect;
	public Font deathScreenScoreFont;
	public Rect deathScreenRightTextRect;
	public Rect deathScreenLeftTextRect;
	
	public float deathScreenTextPadding = 20f;
	public float buttonsPaddingY = 120f;
	
	public Vector2 buttonsSize = new Vector2(150, 200);
	
	public Vector2 pauseButtonsPos = new Vector2(40, 600);


	// Social buttons
	
	public Rect deathScreenTwitterRect;
	public Rect deathScreenFacebookRect;
	
	public Texture2D deathScreenTwitterButton;
	public Texture2D deathScreenFacebookButton;
	
	public UIType CurrentType {
		get;
		private set;
	}
	
	
	private Transform GetMenu(UIType type) {
		switch (type) {
		case UIType.InGame:
			return inGameMenu;
		case UIType.Pause:
			return pausedMenu;
		case UIType.DeathScreen:
			return deathScreenMenu;
		}
		return null;
	}
	
	
	void SetMenuVisibility(UIType type, bool v) {
		Transform menu = GetMenu(type);
		GameObject holder = menu != null ? menu.gameObject : null;
		
		if (holder != null) {
			holder.SetActiveRecursively(v);
		}
	}
	
	
	void HideMenu(UIType type) {
		SetMenuVisibility(type, false);
	}
	
	
	void ShowMenu(UIType type) {
		SetMenuVisibility(type, true);
	}
	
	
	public void SetUiType(UIType type) {
		HideMenu(CurrentType);
		ShowMenu(type);
		
		CurrentType = type;
	}
	
	
	void Awake() {
		Instance = this;
		
		pausedMenu.GetComponent<MenuScreen>().OnNonScrollViewGUI += DrawPauseMenu;
		
		HideMenu(UIType.InGame);
		HideMenu(UIType.Pause);
		HideMenu(UIType.DeathScreen);
		
		AndroidGoogleAnalytics.instance.StartTracking();
	}
	
	
	// Use this for initialization
	void Start () {
		alcoholBar.Progress = 0f;

		AndroidGoogleAnalytics.instance.SendView("Secondery Menu");

		
		#if UNITY_IOS || UNITY_ANDROID
		Analytics.CustomEvent("Secondery Menu", new Dictionary<string, object>{
			{"Start", 1}
		});
		#endif
	}


	void OnEnable () {
	}
	
	
	void OnDisable () {
	}
	
	
	// Update is called once per frame
	void Update () {
		UpdateAlcoholBar();
	}
	
	
	void UpdateAlcoholBar() {
		if (!GameController.IsSurvival) {
			// time mode: powerups!
			PowerUp powerUp = PersonController.Instance.GetComponent<PowerUp>();
			
			if (powerUp != null) {
				alcoholBar.Show();
				alcoholBar.Progress = 1 - powerUp.Progress;
			} else {
				alcoholBar.Hide();
			}
		} else {
			// survival mode: alcohol
			alcoholBar.Progress = PersonController.Instance.Alcohol / 100f;
		}
	}
	

	void OnGUI() {
		switch (CurrentType) {
		case UIType.InGame:
			DrawInGameMenu();
			break;
		case UIType.Pause:
			break;
		case UIType.DeathScreen:
			DrawDeathScreenMenu();
			break;
		}
	}
	
	
	private void DrawDeathScreenMenu () {
		GUI.skin = menuSkin;
		GUI.skin.button.fontSize = MenuFontController.getFontSize();
		GUI.skin.label.fontSize = MenuFontController.getFontSize();
		
		
		float curY = 15;
		
		
		GUI.backgroundColor = Color.white;
		
		if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + curY, buttonsSize.x, buttonsSize.y, true, false), "Play again")) {
			AndroidGoogleAnalytics.instance.SendEvent("Death Screen", "Button", "Play Again", 1);
			
			GameController.Instance.Reset (1);
			
			#if UNITY_IOS || UNITY_ANDROID
			Analytics.CustomEvent("Death Screen", new Dictionary<string, object>{
				{"Button", "Play Again"}
			});
			#endif
		}
		
		
		curY += buttonsPaddingY;
		
		GUI.backgroundColor = Color.white;
		
		if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + curY, buttonsSize.x, buttonsSize.y, true, false), "Main Menu")) {
			AndroidGoogleAnalytics.instance.SendEvent("Death Screen", "Button", "Main Menu", 1);
			
			GameController.Instance.Reset (0);
			
			#if UNITY_IOS || UNITY_ANDROID
			Analytics.CustomEvent("Death Screen", new Dictionary<string, object>{
				{"Button", "Main Menu"}
			});
			#endif
		}
		
		
		
		GUIStyle textStyle = new GUIStyle();
		textStyle.fontSize = MenuFontController.getFontSize();
		textStyle.font = deathScreenTextFont;
		textStyle.alignment = TextAnchor.MiddleCenter;
		textStyle.normal.textColor = new Color(0, 0, 0);
		
		GUI.Label(Tools.ScaleRect(deathScreenTextRect, true, false), "You can do much better!", textStyle);
		
		
		GUIStyle scoreStyle = new GUIStyle();
		scoreStyle.font = deathScreenScoreFont;
		
		scoreStyle.fontSize = MenuFontController.getFontSize();
		scoreStyle.alignment = TextAnchor.MiddleCenter;
		scoreStyle.normal.textColor = new Color(0, 0, 0);


		GUI.Label(Tools.ScaleRect(deathScreenScoreRect, true, false), String.Format("{0:N0}", StatsController.Instance.Score), scoreStyle);
	
	
	
	
	GUIStyle leftStyle = new GUIStyle();
		leftStyle.font = menuSkin.font;
		

		leftStyle.fontSize = MenuFontController.getFontSize();
		leftStyle.alignment = TextAnchor.MiddleRight;
		leftStyle.normal.textColor = new Color(1, 1, 1);

		GUIStyle rightStyle = new GUIStyle();
		rightStyle.font = Rightfont;
		rightStyle.fontSize = MenuFontController.getFontSize();
		rightStyle.alignment = TextAnchor.MiddleLeft;
		rightStyle.normal.textColor = new Color(0, 0, 0);


		curY = 0;
		
		GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + curY, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, true, false), "Distance:", leftStyle);
		GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + curY, deathScreenRightTextRect.width, deathScreenRightTextRect.height, true, false), String.Format("{0} m", StatsController.Instance.Distance), rightStyle);
		
		curY += deathScreenTextPadding;
		
		GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + curY, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, true, false), "Coins:", leftStyle);
		GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + curY, deathScreenRightTextRect.width, deathScreenRightTextRect.height, true, false), String.Format("{0}", StatsController.Instance.BottlesCount), rightStyle);
		
		curY += deathScreenTextPadding;
		
		GUI.Label(Tools.ScaledRect(deathScreenLeftTextRect.x, deathScreenLeftTextRect.y + curY, deathScreenLeftTextRect.width, deathScreenLeftTextRect.height, true, false), "Multiplier:", leftStyle);
		GUI.Label(Tools.ScaledRect(deathScreenRightTextRect.x, deathScreenRightTextRect.y + curY, deathScreenRightTextRect.width, deathScreenRightTextRect.height, true, false), String.Format("{0} x", StatsController.Instance.Multiplier), rightStyle);
		
		
		
		
		GUI.skin = inGameSkin;
		GUI.skin.button.fontSize = MenuFontController.getFontSize();
		GUI.skin.label.fontSize = MenuFontController.getFontSize();
		
		
		DrawSocialButtons();
	}
	
	
	private void DrawSocialButtons () {
		if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenTwitterRect), deathScreenTwitterButton)) {
			TwitterShareOnClicked();
		}
		
		if (AudioController.ButtonSound(Tools.ScaleRect(deathScreenFacebookRect), deathScreenFacebookButton)) {
			FacebookShareOnClicked();
		}
	}
	
	
	private void DrawPauseMenu (bool handleTap) {
		GUI.skin = menuSkin;
		GUI.skin.button.fontSize = MenuFontController.getFontSize();
		GUI.skin.label.fontSize = MenuFontController.getFontSize();
		
		GUIStyle pauseMenuButtonStyle = new GUIStyle(GUI.skin.button);
		pauseMenuButtonStyle.active.textColor = handleTap ? new Color(0.2f, 0.0f, 0.0f) : Color.white;
		
		
		float curY = 0;
		
		if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + curY, buttonsSize.x, buttonsSize.y, true, false), "Resume", pauseMenuButtonStyle)) {
			if (handleTap) {
				AndroidGoogleAnalytics.instance.SendEvent("Pause Menu", "Button", "Resume", 1);
				
				GameController.Resume();
			}
		}
		
		curY += buttonsPaddingY;
		
		// New Game
		if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + curY, buttonsSize.x, buttonsSize.y, true, false), "New Game", pauseMenuButtonStyle)) {
			if (handleTap) {
				AndroidGoogleAnalytics.instance.SendEvent("Second Menu", "Button", "New Game", 1);
				
				pausedMenu.GetComponent<MenuScreen>().ShowDialog("Wise Decision?", "Are you sure you want to start a new game?\nYour progress would be lost.", MenuScreen.DialogInfo.DialogButtonsType.YesNo, () => {
						GameController.Instance.Reset (1);
					}, null, null);
			}
		}
		
		curY += buttonsPaddingY;
		
		// Main Menu
		if (AudioController.ButtonSound(Tools.ScaledRect(pauseButtonsPos.x, pauseButtonsPos.y + curY, buttonsSize.x, buttonsSize.y, true, false), "Main Menu", pauseMenuButtonStyle)) {
			if (handleTap) {
				AndroidGoogleAnalytics.instance.SendEvent("Pause Menu", "Button", "Main Menu", 1);
				
				pausedMenu.GetComponent<MenuScreen>().ShowDialog("Wise Decision?", "Are you sure you want to return to menu?\nYour progress would be lost.", MenuScreen.DialogInfo.DialogButtonsType.YesNo, () => {
					GameController.Instance.Reset (0);
				}, null, null);
			}
		}
		
		GUIStyle leftStyle = new GUIStyle();
		leftStyle.font = menuSkin.font;
		
		GUIStyle rightStyle = new GUIStyle();
		rightStyle.font = Resources.Load ("Mido-score") as Font;
		
		
		leftStyle.fontSize = MenuFontController.getFontSize();
		leftStyle.alignment = TextAnchor.MiddleRight;
		leftStyle.normal.textColor = new Color(1, 1, 1);
		
		rightStyle.fontSize = MenuFontController.getFontSize();
		rightStyle.alignment = TextAnchor.MiddleLeft;
		rightStyle.normal.textColor = new Color(0, 0, 0);

		curY = 0;
		
		GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + curY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true, false), "Score:", leftStyle);
		GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + curY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true, false), String.Format("{0:N0}", StatsController.Instance.Score), rightStyle);
		
		curY += pauseMenuTextPadding;
		
		GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + curY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true, false), "Distance:", leftStyle);
		GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + curY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true, false), String.Format("{0} m", StatsController.Instance.Distance), rightStyle);
		
		curY += pauseMenuTextPadding;
		
		GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + curY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true, false), "coins:", leftStyle);
		GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + curY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true, false), String.Format("{0}", StatsController.Instance.BottlesCount), rightStyle);
		
		curY += pauseMenuTextPadding;
		
		GUI.Label(Tools.ScaledRect(pauseMenuLeftTextRect.x, pauseMenuLeftTextRect.y + curY, pauseMenuLeftTextRect.width, pauseMenuLeftTextRect.height, true, false), "Multiplier:", leftStyle);
		GUI.Label(Tools.ScaledRect(pauseMenuRightTextRect.x, pauseMenuRightTextRect.y + curY, pauseMenuRightTextRect.width, pauseMenuRightTextRect.height, true, false), String.Format("{0} x", StatsController.Instance.Multiplier), rightStyle);
	}
	
	
	void DrawInGameMenu() {		
		GUI.skin = inGameSkin;
		GUI.skin.button.fontSize = MenuFontController.getFontSize();
		GUI.skin.label.fontSize = MenuFontController.getFontSize();
		
		// camera button
		if (AudioController.ButtonSound(Tools.ScaleRect(cameraButtonRect, true), cameraButton)) {
			// switch camera
			PersonController.PersonView = (PersonController.ViewType)(1 - (int)PersonController.PersonView);
		}
		
		// pause button
		if (AudioController.ButtonSound(Tools.ScaleRect(pauseButtonRect, new Tools.BoolVector2 { x = false, y = true }), pauseButton)) {
			GameController.Pause();
		}
		
		if (!GameController.IsSurvival) {
			// time mode: powerups!
			PowerUp powerUp = PersonController.Instance.GetComponent<PowerUp>();
			
			if (powerUp != null) {
				switch (powerUp.powerUpType) {
				case PowerUp.PowerUpType.GoldenStaff:
					AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), goldenStaffIcon);
					break;
					
				case PowerUp.PowerUpType.WormHole:
					AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), wormholeIcon);
					break;
					
				case PowerUp.PowerUpType.WineBooster:
					AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), wineBoosterIcon);
					break;
					
				case PowerUp.PowerUpType.TigerClaw:
					AudioController.ButtonSound(Tools.ScaledRect(powerUpIconRect.x, powerUpIconRect.y, powerUpIconRect.width, powerUpIconRect.height), tigerClawIcon);
					break;
				}
			}
		} else {
			// survival mode: bottle icon
			AudioController.ButtonSound(Tools.ScaledRect(bottleIconRect.x, bottleIconRect.y, bottleIconRect.width, bottleIconRect.height), bottleIcon);
		}
	}
	
	// social functions

	void FacebookShareOnClicked() {
#if UNITY_ANDROID || UNITY_IOS
		
#else
		SharingController.share("Run, Seb, Run!", ()=>{}, ()=>{});
#endif
	}
	
	void TwitterShareOnClicked() {
#if UNITY_ANDROID || UNITY_IOS
		
#else
		SharingController.twitt("Play Run, Seb, Run!", ()=>{}, ()=>{});
#endif
	}
	
	
	static void OnFacebookLogin() {
		FacebookShowPostMessageDialog();
	}
	
	
	public static void FacebookShowPostMessageDialog() {
	}
	
	
	void OnFacebookMessageSent(string url) {
	}
	
	
	static void OnTwitterLogin() {
		TwitterComposeTweet();
	}
	
	
	public static void TwitterComposeTweet() {
	}
	static bool isInitialized = false;
	
	
	public void OnTwitterMessageSent() {
	}
}
