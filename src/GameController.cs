/*
 * Drives a run from start to death. Awake publishes the instance, and Start resets the runner,
 * sets alcohol use and the camera view, shows the in-game UI and starts the music. Pause and
 * Resume change the time scale, the UI and the runner's motions together. On the last death,
 * SuggestMoreLivePanel opens a dialog that leads either to a rewarded video or to RetryGamePlay's
 * death screen. RebirthPersonByReward then hides that screen and revives the runner.
 */
using System;
using UnityEngine;

public class GameController : MonoBehaviour {
	public static GameController Instance;

	// Set by the main menu.
	public static bool IsSurvival;
	public static float StartTime;

	// The characters the runner can be, by name.
	public Transform[] characters;
	public string RoosterAnimation = "Rooster";
	public string saveCharacterString = "Runner";

	void Awake () {
		Instance = this;
	}

	// The run starts with the scene.
	void Start () {
		StartTime = Time.time;
		PersonController person = PersonController.Instance;
		person.Restart();
		// Alcohol use is switched off in every mode but survival.
		person.AlcoConsumptionZero = !IsSurvival;
		// A stored Camera value of 1 means first person; any other value, or none, means third
		// person.
		PersonController.PersonView = PlayerPrefs.GetInt("Camera", 0) == 1 ? PersonController.ViewType.FirstPerson : PersonController.ViewType.ThirdPerson;
		UIController.Instance.SetUiType(UIController.UIType.InGame);
		SoundsProperties sounds = SoundsProperties.Instance;
		AudioController.PlayMusic(sounds.music, sounds.runMusic, sounds.funMusic);
	}

	public static void Pause () {
		// A time scale of 0 stops every deltaTime-driven step, and the runner's Motion tweens are
		// disabled as well.
		Time.timeScale = 0;
		UIController.Instance.SetUiType(UIController.UIType.Pause);
		PersonController.Instance.DisableMotions();
	}

	public static void Resume () {
		Time.timeScale = 1;
		UIController.Instance.SetUiType(UIController.UIType.InGame);
		PersonController.Instance.EnableMotions();
	}

	// 0: the main menu, 1: a new run.
	public void Reset (int level) {
		// Restored first, since a load from the pause menu would otherwise start the next scene
		// frozen at time scale 0.
		Time.timeScale = 1;
		Application.LoadLevel(level == 0 ? "Menu" : "Game");
	}

	// Puts the named character in place of the model under Character/Holder.
	public void ChangeCharacterOnScene (string name, bool save, Action callback) {
		Transform holder = PersonController.Instance.Character.Find("Holder");
		Transform old = holder.GetChild(0);
		// Detached before Destroy, which only takes effect at the end of the frame, so the old
		// model is no longer Holder's child 0 in the meantime.
		old.parent = null;
		Destroy(old.gameObject);
		// The name must equal a template's name exactly (Runner or Rooster as GameScene builds
		// them); with no match, Array.Find gives null.
		Transform model = Instantiate(Array.Find(characters, c => c.name == name));
		model.parent = holder;
		model.localPosition = Vector3.zero;
		model.localRotation = Quaternion.identity;
		if (save)
			saveCharacterString = name;
		if (callback != null)
			callback();
	}

	// The last life is lost: one more for a rewarded video.
	public void SuggestMoreLivePanel () {
		UIController ui = UIController.Instance;
		ui.SetUiType(UIController.UIType.None);
		ui.deathScreenMenu.gameObject.SetActiveRecursively(true);
		ui.deathScreenMenu.GetComponent<MenuScreen>().ShowDialog("One More Life?", "Watch a video to get one more life?", MenuScreen.DialogInfo.DialogButtonsType.YesNo, delegate() {
			AdManager ads = FindObjectOfType<AdManager>();
			// With no video loaded, the player goes straight to the death screen, as if they had
			// answered No.
			if (ads.IsLoadedRewardVideo())
				ads.ShowAd();
			else
				RetryGamePlay();
		}, RetryGamePlay, null);
	}

	public void RetryGamePlay () {
		UIController.Instance.SetUiType(UIController.UIType.DeathScreen);
	}

	public void RebirthPersonByReward () {
		UIController.Instance.deathScreenMenu.gameObject.SetActiveRecursively(false);
		UIController.Instance.SetUiType(UIController.UIType.InGame);
		PersonController.Instance.RebirthPersonByReward();
	}
}
