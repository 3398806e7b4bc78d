/*
 * Options screen for music and sound volume, the tutorial toggle and the default camera. Start
 * loads these into private working copies, and DisplayContent edits only those copies on every
 * OnGUI pass. Only the Back button writes them to PlayerPrefs and AudioController, saves the
 * volumes and returns to the main menu, so other changes are not persisted.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsController : MonoBehaviour
{
	public GUISkin menuSkin;
	public GUISkin optionsMenuSkin;

	public Vector2 optionsPos;
	public Vector2 optionsPadding;
	public float sliderThumbSize;
	public Rect backButtonRect;

	private float audioVolume;
	private float musicVolume;
	private bool tutorial;
    private bool firstPersonCamera;

	void Start ()
	{
		// A missing key reads as 0, so the tutorial defaults to off and the camera to third
		// person.
		tutorial = PlayerPrefs.GetInt ("Tutorial", 0) == 1;
        firstPersonCamera = PlayerPrefs.GetInt("Camera", 0) == 1;
		AudioController.LoadVolumes ();
		audioVolume = AudioController.SoundVolume;
		musicVolume = AudioController.MusicVolume;
	}

	void Update ()
	{
	}

	void OnGUI ()
	{
		GUI.skin = menuSkin;
        GUI.skin.button.fontSize = MenuFontController.getFontSize();

        // DisplayContent still runs after Back in the same pass, after the UI type has already
        // been switched.
        if (AudioController.ButtonSound (Tools.ScaleRect (backButtonRect), "Back"))
		{
            PlayerPrefs.SetInt ("Tutorial", (tutorial ? 1 : 0));
            PlayerPrefs.SetInt("Camera", (firstPersonCamera ? 1 : 0));
			AudioController.SoundVolume = audioVolume;
			AudioController.MusicVolume = musicVolume;
			AudioController.SaveVolumes ();
			SelectModeSceneController.Instance.SetUiType (SelectModeSceneController.UIType.MainMenu);
			Dictionary<string, string> settingsDict = new Dictionary<string, string>
			{
				{ "Tutorial", (tutorial ? "On" : "Off") },
                { "Camera", (firstPersonCamera ? "1stPerson" : "3rdPerson") },
				{ "SoundVolume", audioVolume.ToString () },
				{ "MusicVolume", musicVolume.ToString () }
			};
		}
		DisplayContent ();
	}

	private void DisplayContent ()
	{
		GUI.skin = menuSkin;
        GUI.skin.button.fontSize = MenuFontController.getFontSize();
        GUI.skin.label.fontSize = MenuFontController.getFontSize();
        GUIStyle leftStyle = new GUIStyle
		{
			font = menuSkin.font,
			alignment = TextAnchor.UpperRight,
            normal =
			{
				textColor = new Color (1f, 1f, 1f)
			}
		};
        
        GUIStyle rightStyle = new GUIStyle
		{
			font = menuSkin.font,
			alignment = TextAnchor.UpperLeft,
			normal =
			{
				textColor = new Color (1f, 1f, 1f)
			}
		};
        leftStyle.fontSize = MenuFontController.getFontSize();
        rightStyle.fontSize = MenuFontController.getFontSize();

        // These settings change the shared skin styles. The thumb is 2 units wider than it is
        // tall, and the negative top padding of a fifth of the thumb size, rounded up after
        // scaling, lines the track up with the thumb.
        GUI.skin.horizontalSliderThumb.fixedWidth = Tools.ScaleScalar (sliderThumbSize + 2f);
		GUI.skin.horizontalSliderThumb.fixedHeight = Tools.ScaleScalar (sliderThumbSize);
		GUI.skin.horizontalSlider.padding = new RectOffset (0, 0, -Mathf.CeilToInt (Tools.ScaleScalar (sliderThumbSize / 5f)), 0);

		// Rows sit optionsPadding.y apart from optionsPos. Labels go optionsPadding.x to the left
		// and controls optionsPadding.x to the right.
		float pos = 0f;
		GUI.Label (
			Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + pos, 200f, 50f), "Music", leftStyle);

		musicVolume = GUI.HorizontalSlider (
			Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + pos + 2f, 135f, 12f),
			musicVolume, 0f, 1f);
		pos += optionsPadding.y;
		GUI.Label (
            Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + pos, 200f, 50f), "Sound", leftStyle);

		audioVolume = GUI.HorizontalSlider (
			Tools.ScaledRect(optionsPos.x + optionsPadding.x, optionsPos.y + pos + 2f, 135f, 12f),
			audioVolume, 0f, 1f);
		pos += optionsPadding.y;
		GUI.Label (
            Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + pos, 200f, 50f), "Tutorial", leftStyle);
		
		// The toggle buttons use optionsMenuSkin and the labels menuSkin. The labels pass
		// leftStyle explicitly, so the skin switch only affects the buttons.
		GUI.skin = optionsMenuSkin;
        GUI.skin.button.fontSize = MenuFontController.getFontSize();
        GUI.skin.label.fontSize = MenuFontController.getFontSize();

        if (AudioController.ButtonSound (
            Tools.ScaledRect(optionsPos.x + optionsPadding.x - 35f, optionsPos.y + pos - 10f, 60f, 35f), (tutorial ? "On" : "Off")))
		{
			tutorial = !tutorial;
		}
		pos += optionsPadding.y;
        GUI.skin = menuSkin;

        GUI.Label(
            Tools.ScaledRect(optionsPos.x - optionsPadding.x, optionsPos.y + pos, 200f, 50f), "Default\nCamera", leftStyle);


        GUI.skin = optionsMenuSkin;
        GUI.skin.button.fontSize = MenuFontController.getFontSize();
        GUI.skin.label.fontSize = MenuFontController.getFontSize();
        // The button shows "1" for first person and "3" for third person, and each press flips the
        // working copy.
        if (AudioController.ButtonSound(
            Tools.ScaledRect(optionsPos.x + optionsPadding.x - 35f, optionsPos.y + pos, 60f, 35f), (firstPersonCamera ? "1" : "3")))
        {
            firstPersonCamera = !firstPersonCamera;
        }
    }

}
