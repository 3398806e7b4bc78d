/*
 * Runs a menu scene. At start it creates a header text, a full-screen background and cloud
 * textures, and every frame it moves the clouds by wall-clock time. Each OnGUI pass draws the
 * modal dialog when one is open, then has the OnNonScrollViewGUI and OnScrollViewGUI subscribers
 * draw their content. The scroll view follows touch drags averaged over a sliding window of recent
 * deltas, and the handleTap flag tells subscribers whether a tap may act. Callers open the dialog
 * through the public ShowDialog, whose buttons run the caller's handler and then close it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class MenuScreen : MonoBehaviour
{
	public GUISkin menuSkin;
	public Texture2D background;

    public List<MenuCloud> clouds;
    public float cloudsSize;

    public MenuText header;

	public Rect scrollViewRect;
	public float scrollHeight;

	public Texture storeArrow;

	[Serializable]
	public class MenuCloud
	{
		public Texture2D image;
		public float speed;
		/// <summary>
		/// Clouds use viewport coordinates, where 0 to 1 spans the screen, and pos is the live
		/// position that DrawClouds advances.
		/// </summary>
		public Vector2 startingPos;

		[HideInInspector]
		public GUITexture guiTexture;
		[HideInInspector]
		public Vector2 pos;
	}

	[Serializable]
	public class MenuText
	{
		public Font font;
		public Vector2 position;
		public string text;
	}

	[Serializable]
	public class ButtonsSeriesInfo
	{
		public Rect labelRect;
		public float labelBottomPadding;
		public float labelTopPadding;
		public Rect buttonsPadding;
	}

	[Serializable]
	public class DialogParams
	{
		public GUISkin MenuSkin;
		public GUISkin InGameMenu;
		public Font MessageFont;
		public Rect LabelRect;
		public Rect MessageRect;
		public Rect ButtonsRect;
		public Rect FrameRect;
		public Texture2D Background;
		public Texture2D Frame;
	}

	[Serializable]
	public class DialogInfo
	{
		public delegate void DialogEventHandler ();

		public enum DialogButtonsType
		{
			YesNo,
			Ok
		}

		public string Label;
		public string Message;
		public DialogButtonsType ButtonsType;
		public DialogParams Params;

		public event DialogEventHandler OnYes;

		public event DialogEventHandler OnNo;

		public event DialogEventHandler OnOk;

		public void YesClicked ()
		{
			if (OnYes != null)
			{
				OnYes ();
			}
		}

		public void NoClicked ()
		{
			if (OnNo != null)
			{
				OnNo ();
			}
		}

		public void OkClicked ()
		{
			if (OnOk != null)
			{
				OnOk ();
			}
		}
	}

	public delegate void MenuScreenEventHandler (bool handleTap);

	public event MenuScreenEventHandler OnScrollViewGUI;

	public event MenuScreenEventHandler OnNonScrollViewGUI;

	/// <summary>
	/// A null pixelInset becomes an all-zero inset, so the texture's on-screen size comes from the
	/// transform scale; that is why the clouds set localScale. The background sits at (0.5, 0.5)
	/// with unit scale and so fills the screen.
	/// </summary>
	public static GUITexture CreateGuiTexture (string name, Transform guiParent, Vector3 pos, Texture2D texture, Rect? pixelInset = null)
	{
		var textureRect = new GameObject (name);
		textureRect.transform.parent = guiParent;
		textureRect.transform.localPosition = pos;
		var guiTexture = textureRect.AddComponent<GUITexture> ();
		guiTexture.texture = texture;
		guiTexture.pixelInset = pixelInset.HasValue ? pixelInset.Value : new Rect (0, 0, 0, 0);
		return guiTexture;
	}

	private static GUIText CreateGuiText (string name, Transform guiParent, Vector3 pos, Font font, string content)
	{
		var textObj = new GameObject (name);
		textObj.transform.parent = guiParent;
		textObj.transform.localPosition = pos;
		var guiText = textObj.AddComponent<GUIText> ();
		guiText.font = font;

        // Heights below 1700 get 45 and 1700 or more get 80.
        if (Screen.height <= 520)
        {
            guiText.fontSize = 45;
        }
        else if (Screen.height <= 1200)
        {
            guiText.fontSize = 45;
        }
        else if (Screen.height >= 1700)
        {
            guiText.fontSize = 80;
        }
        else
        {
            guiText.fontSize = 45;
        }

		// The text is tinted black through its material and centred on its viewport position.
		guiText.material.color = new Color (0f, 0f, 0f);
		guiText.text = content;
		guiText.anchor = TextAnchor.MiddleCenter;
		return guiText;
	}

	/// <summary>
	/// DrawClouds measures its step from this timestamp, so calling this after a pause keeps the
	/// clouds from jumping by the whole elapsed time.
	/// </summary>
	public void ResetCloudsDeltaTime ()
	{
		lastCloudsDrawn = DateTime.Now;
	}

    /// <summary>
    /// Seconds between the repeated AudioController.UpdateMusicVolume(0) calls made in OnGUI.
    /// </summary>
    public float period = 6.1f;
    float arrowY = 65;
     /// <summary>
     /// The arrow bob counter runs between -1 and MoveDelta and moves by arrowUpDown (±1) on every
     /// OnGUI pass.
     /// </summary>
     float  arrowDelta = 1;
    float arrowUpDown = 1;

#region Variables
    float nextActionTime;
    #endregion


    void Start ()
	{
        AudioController.UpdateMusicVolume(0);

        print("Nexus 5 Height" + Screen.height);

        dialogParams = new DialogParams()
        {
            MenuSkin = Resources.Load("DM_GUI_Menu_Skin") as GUISkin,
            InGameMenu = Resources.Load("DM_GUI_In-Game_Menu_Skin") as GUISkin,
            LabelRect = new Rect(0, 100, 250, 50),
            MessageRect = new Rect(0, 165, 180, 100),
            ButtonsRect = new Rect(45, 280, 85, 25),
            FrameRect = new Rect(0, 60, 300, 320),
            Frame = Resources.Load("dialog-frame") as Texture2D
        };
      


        // Short screens get the same dialog layout except for ButtonsRect.y, which is 380 instead
        // of 280.
        if (Screen.height <= 520)
        {
            dialogParams = new DialogParams()
            {
                MenuSkin = Resources.Load("DM_GUI_Menu_Skin") as GUISkin,
                InGameMenu = Resources.Load("DM_GUI_In-Game_Menu_Skin") as GUISkin,
                LabelRect = new Rect(0, 100, 250, 50),
                MessageRect = new Rect(0, 165, 180, 100),
                ButtonsRect = new Rect(45, 380, 85, 25),
                FrameRect = new Rect(0, 60, 300, 320),
                Frame = Resources.Load("dialog-frame") as Texture2D
            };
        }





        CreateGuiText ("Header", transform, header.position, header.font, header.text);
        CreateGuiTexture ("Background", transform, new Vector3 (0.5f, 0.5f), background);

        foreach (MenuCloud cloud in clouds)
        {
            cloud.pos = cloud.startingPos;
            cloud.guiTexture = CreateGuiTexture ("Cloud", transform, Vector3.zero, cloud.image);
            // The y scale is divided by the height/width ratio to offset the viewport's stretch.
            // Example: a 100x50 image, cloudsSize 0.001, on a 1080-wide, 1920-tall screen gives a
            // scale of 0.1 by 0.05/1.78 ≈ 0.028.
            cloud.guiTexture.transform.localScale = new Vector3 (cloud.image.width * cloudsSize,
                cloud.image.height * cloudsSize / ((float)Screen.height / Screen.width), 1f);
        }
        ResetCloudsDeltaTime ();
        scrollPosition = Vector2.zero;
		ResetDeltas ();
	}

	void Update ()
	{        
        DrawClouds ();
	}

	private void DrawClouds ()
	{
		// Wall-clock time is used rather than Time.deltaTime, so cloud motion ignores
		// Time.timeScale. At speed 0.05, a 0.5 s gap moves a cloud 0.025 of the screen width.
		float deltaTime = (float)((DateTime.Now - lastCloudsDrawn).TotalMilliseconds / 1000d);
		foreach (MenuCloud cloud in clouds)
		{
			cloud.pos += new Vector2 (cloud.speed * deltaTime, 0f);
			// Past 1.2 the cloud re-enters at -0.2, just off the left edge, and returns to its
			// starting height.
			if (cloud.pos.x >= 1.2f)
			{
				cloud.pos = new Vector2 (-0.2f, cloud.startingPos.y);
			}
			cloud.guiTexture.transform.localPosition = new Vector3 (cloud.pos.x, cloud.pos.y, 1f);
		}
		lastCloudsDrawn = DateTime.Now;
	}

	/// <summary>
	/// Each dictionary entry becomes one row, in enumeration order. The key is right-aligned in the
	/// left half and the value left-aligned in the right half, padding.x sets the gap between them,
	/// and rows are padding.y apart.
	/// </summary>
	public static void DisplayListPair (Dictionary<string, string> lists, GUISkin skin, Font fontRight, Font fontLeft, Rect rect,
        Vector2 padding)
	{
       
        GUI.skin = skin;

		var leftStyle = new GUIStyle
		{
			font = fontLeft,
			alignment = TextAnchor.MiddleRight,
			normal =
			{
				textColor = new Color (1, 1, 1)
			}
		};
		var rightStyle = new GUIStyle
		{
			font = fontRight,
			alignment = TextAnchor.MiddleLeft,
			normal =
			{
				textColor = new Color (0f, 0f, 0f)
			}
		};
        leftStyle.fontSize = MenuFontController.getFontSize();
        rightStyle.fontSize = MenuFontController.getFontSize();
        float pos = 0f;

		foreach (KeyValuePair<string, string> pair in lists)
		{
			GUI.Label (
				Tools.ScaledRect (rect.x - padding.x / 2f, rect.y + pos, rect.width / 2f, rect.height),
				pair.Key, leftStyle);
			GUI.Label (
				Tools.ScaledRect (rect.x + padding.x / 2f, rect.y + pos, rect.width / 2f, rect.height),
				pair.Value, rightStyle);
			pos += padding.y;
		}
	}

	/// <summary>
	/// Fills the window with scrollSmoothness zero vectors. SmoothDelta divides by this count, so
	/// scrollSmoothness needs to be at least 1.
	/// </summary>
	private void ResetDeltas ()
	{
		deltas = new List<Vector2> ();
		for (int i = 0; i != scrollSmoothness; ++i)
		{
			deltas.Add (Vector2.zero);
		}
	}

	/// <summary>
	/// Adds the newest delta and drops the oldest, so the window size never changes.
	/// </summary>
	private void UpdateDelta (Vector2 delta)
	{
		deltas.Add (delta);
		deltas.RemoveAt (0);
	}

	private Vector2 SmoothDelta
	{
		// Mean of the window. Example with four slots: (0,0), (0,0), (0,8), (0,12) gives (0,5).
		// After the finger stops, zeros push the old deltas out, so scrolling eases to a halt.
		get { return deltas.Aggregate (Vector2.zero, (current, delta) => current + delta) / deltas.Count; }
	}

	#region Variables
	private Vector2 scrollPosition;
	private List<Vector2> deltas;
	public int scrollSmoothness;
	private int scrollTouchId;
	private Vector2 scrollTouchStartPos;
	private const float MoveDelta = 100f;
	private DateTime lastCloudsDrawn;
	private float arrowX;
	[HideInInspector]
	public DialogParams dialogParams;
	#endregion

	private DialogInfo dialogInfo;

	private bool IsDialogShown { get; set; }

	private void OnGUI ()
	{
        // nextActionTime advances by one period per call rather than jumping to Time.time +
        // period, so after a long gap it fires on several calls in a row until it catches up.
        if (Time.time > nextActionTime)
        {
            nextActionTime += period;
            AudioController.UpdateMusicVolume(0);
        }

        if (IsDialogShown)
		{
			ShowDialog ();
		}
		if (OnNonScrollViewGUI != null)
		{
			OnNonScrollViewGUI (!IsDialogShown);
		}
		if (OnScrollViewGUI != null)
		{
			GUI.skin = menuSkin;

			Rect scrollRect = Tools.ScaledRect (scrollViewRect.x, scrollViewRect.y, scrollViewRect.width, scrollViewRect.height);
			// The rect is widened by the scrollbar width plus one and moved left by half that
			// width. With a 20-pixel scrollbar it grows by 21 and shifts left by 10.
			scrollRect.width += GUI.skin.verticalScrollbar.fixedWidth + 1;
			scrollRect.x -= GUI.skin.verticalScrollbar.fixedWidth / 2;

			if (!IsDialogShown)
			{
				// The start of a touch is kept so the end of the drag can be measured for the tap
				// test below.
				if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Began)
				{
					scrollTouchStartPos = Input.touches [0].position;
				}
				if (Input.touchCount > 0 && Input.touches [0].phase == TouchPhase.Moved
				    && Tools.IsInsideRect (Input.touches [0].position, scrollRect))
				{
					UpdateDelta (Input.touches [0].deltaPosition);
				}
				else
				{
					// Moves outside the rect, and passes with no move, push a zero. OnGUI runs
					// more than once per frame, so the window also decays on passes without input.
					UpdateDelta (Vector2.zero);
				}
				// Touch y grows upward and scroll y grows toward lower content, so adding the
				// delta makes the list follow the finger.
				scrollPosition += SmoothDelta / Tools.ScreenHeightCoefficient;
			}
			scrollPosition = GUI.BeginScrollView (scrollRect, scrollPosition,
				Tools.ScaledRect (0, 0, scrollViewRect.width, scrollHeight), false, true);
				// && binds tighter than ||, so taps are allowed when there is no touch, or the
				// touch is still active, or a finished touch moved at most MoveDelta (after
				// Tools.ScaleScalar) from its start. A release at the end of a long drag therefore
				// reaches no button, and an open dialog blocks every tap.
				OnScrollViewGUI ((Input.touchCount <= 0 ||
				    (Input.touches [0].phase != TouchPhase.Canceled && Input.touches [0].phase != TouchPhase.Ended
				    || Tools.ScaleScalar ((Input.touches [0].position - scrollTouchStartPos).magnitude) <= MoveDelta))
				    && !IsDialogShown);
			GUI.EndScrollView ();
		}
		// The dialog is drawn again after the scroll view so that it covers the list drawn this
		// pass.
		if (IsDialogShown)
		{
			ShowDialog ();
		}

		if (Input.GetKeyDown (KeyCode.H))
		{
			PlayerPrefs.SetInt ("StoreArrow", 1);
		}
		if (Input.GetKeyDown (KeyCode.S))
		{
			PlayerPrefs.SetInt ("StoreArrow", 0);
		}
		if (SelectModeSceneController.Instance != null && SelectModeSceneController.Instance.CurrentType == SelectModeSceneController.UIType.StoreMenu && PlayerPrefs.GetInt ("StoreArrow", 0) == 0)
		{
			// The hint arrow shows only while StoreArrow is 0; scrolling the store list sets it to 1.
			if (Mathf.Abs (SmoothDelta.y) > 0.01f)
			{
				PlayerPrefs.SetInt ("StoreArrow", 1);
			}
			// GUI.depth is restored afterwards so the arrow's depth does not carry over to later
			// drawing.
			int tempDepth = GUI.depth;
			GUI.depth = 1;
            // The counter turns back at MoveDelta and below zero, so it cycles from -1 to 100, and
            // dividing by 8 bobs the arrow between -0.125 and 12.5 units. MoveDelta also sets the
            // arrow size.
            if (arrowDelta >= MoveDelta || arrowDelta<0 ) {
                arrowUpDown *= -1;
            }
            arrowDelta += arrowUpDown;
            GUI.DrawTexture (Tools.ScaleRect (new Rect (arrowX, arrowY + arrowDelta/8.0f, MoveDelta, MoveDelta), true, true), Resources.Load("menuStoreArrow") as Texture);
            
			GUI.depth = tempDepth;
		}
	}

	public float DisplayButtonsSeries (string label, List<MenuListButton> buttons, ButtonsSeriesInfo info, bool handleTap)
	{
		var labelStyle = new GUIStyle
		{
			font = header.font,
			fontSize = 35,
			alignment = TextAnchor.MiddleCenter,
			normal =
			{
				textColor = new Color (0f, 0f, 0f)
			}
		};
        // Each branch overwrites the initial size of 35: heights up to 1200 get 28, up to 1700 get
        // 36, and taller screens get 72.
        if (Screen.height <= 520)
        {
            labelStyle.fontSize = 28;
        }
        else if (Screen.height <= 1200)
        {
            labelStyle.fontSize = 28;
        }
        else if (Screen.height <= 1700)
        {
            labelStyle.fontSize = 36;
        }
        else
        {
            labelStyle.fontSize = 72;
        }

		GUI.Label (Tools.ScaleRect (info.labelRect), label, labelStyle);

		// Buttons stack from labelBottomPadding, one buttonsPadding.height apart. IsChecked is
		// read after DisplayButton, so a toggle made during this call changes the spacing in the
		// same pass.
		float buttonsItemPos = info.labelBottomPadding;
		foreach (MenuListButton button in buttons)
		{
			button.DisplayButton (buttonsItemPos, handleTap);
			buttonsItemPos += info.buttonsPadding.height;
			if (button.IsChecked)
			{
				buttonsItemPos += (button.CheckedInfo.backgroundRect.height - button.Info.backgroundRect.height);
			}
		}

		// Removes the last step and adds labelTopPadding. Example: start 50, step 60, three
		// buttons, the middle one checked with heights 120 against 60: the buttons sit at 50, 110
		// and 230, and the result is 290 - 60 + 10 = 240. An empty list gives labelBottomPadding -
		// step + labelTopPadding.
		return buttonsItemPos - info.buttonsPadding.height + info.labelTopPadding;
	}

	public void ShowDialog (string label, string message, DialogInfo.DialogButtonsType buttonsType, DialogInfo.DialogEventHandler onYes, DialogInfo.DialogEventHandler onNo, DialogInfo.DialogEventHandler onOk)
	{
		// While a dialog is open, later calls are ignored rather than queued.
		if (IsDialogShown)
		{
			return;
		}
		IsDialogShown = true;
		dialogInfo = new DialogInfo ()
		{
			Label = label, 
			Message = message, 
			Params = dialogParams, 
			ButtonsType = buttonsType
		};

		// The caller's handler runs before the closing lambda. Adding a null handler leaves the
		// event unchanged, so the dialog still closes. A new DialogInfo is made for every call, so
		// handlers never pile up.
		dialogInfo.OnNo += onNo;
		dialogInfo.OnNo += () => { IsDialogShown = false;};
		dialogInfo.OnYes += onYes;
		dialogInfo.OnYes += () => { IsDialogShown = false;};
		dialogInfo.OnOk += onOk;
		dialogInfo.OnOk += () => { IsDialogShown = false;};
	}

	private void ShowDialog ()
	{
		GUI.skin = dialogInfo.Params.MenuSkin;
        // These sizes are set on the skin's shared styles, so they stay in force for anything else
        // drawn with this skin.
        GUI.skin.button.fontSize = MenuFontController.getFontSize();
        GUI.skin.label.fontSize = MenuFontController.getFontSize();

        GUI.color = new Color (1f, 1f, 1f, 0.6f);
		// A label twice the screen size, offset by -0.6 screens, covers the whole screen at 60 %
		// alpha to dim the menu behind the dialog.
		GUI.Label (new Rect (-0.6f * Screen.width, -0.6f * Screen.height, 2 * Screen.width, 2 * Screen.height), dialogInfo.Params.Background, dialogInfo.Params.InGameMenu.button);
		GUI.color = new Color (1f, 1f, 1f, 1f);		
		GUI.Label (Tools.ScaleRect (dialogInfo.Params.FrameRect), dialogInfo.Params.Frame, dialogInfo.Params.InGameMenu.button);
		GUI.Label (Tools.ScaleRect (dialogInfo.Params.LabelRect), dialogInfo.Label, new GUIStyle (GUI.skin.label)
		{
			alignment = TextAnchor.MiddleCenter,
			normal =
			{
				textColor = Color.black
			}
		});
        
        GUI.Label(Tools.ScaleRect(dialogInfo.Params.MessageRect), dialogInfo.Message,
			new GUIStyle
			{
				font = dialogInfo.Params.MessageFont,
                fontSize = MenuFontController.getFontSize(),
                alignment = TextAnchor.MiddleLeft,
				normal =
				{
					textColor = new Color (0f, 0f, 0f)
				},
				wordWrap = true
			});

		if (dialogInfo.ButtonsType == DialogInfo.DialogButtonsType.YesNo)
		{
			// Yes uses the negated x of ButtonsRect and No the positive x, so the two mirror each
			// other. A true result from ButtonSound fires the event.
			if (AudioController.ButtonSound (Tools.ScaledRect (-dialogInfo.Params.ButtonsRect.x, dialogInfo.Params.ButtonsRect.y,
				dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "Yes"))
			{
				dialogInfo.YesClicked ();
			}
			if (AudioController.ButtonSound (Tools.ScaledRect (dialogInfo.Params.ButtonsRect.x, dialogInfo.Params.ButtonsRect.y,
				dialogInfo.Params.ButtonsRect.width, dialogInfo.Params.ButtonsRect.height), "No"))
			{
				dialogInfo.NoClicked ();
			}
		}
		else if (dialogInfo.ButtonsType == DialogInfo.DialogButtonsType.Ok)
		{
			if (AudioController.ButtonSound (Tools.ScaledRect (0f, dialogInfo.Params.ButtonsRect.y, dialogInfo.Params.ButtonsRect.width,
				dialogInfo.Params.ButtonsRect.height), "OK"))
			{
				dialogInfo.OkClicked ();
			}
		}
	}
}
