/*
 * Runs an in-game store screen that sells coin bundles through Unity IAP and grants coins for
 * social actions. Awake either reuses the store controller cached in PurchaseManager's static
 * fields or calls UnityPurchasing.Initialize with this object as listener, and OnDestroy clears
 * that cache so the next screen initializes again. Start builds the static list of BottlesButton
 * rows, copies the inspector skins, fonts and layout into each row and subscribes to its click
 * event. MenuScreen calls DisplayContent to draw the paid rows, and a row click goes through
 * OnBottlesButtonClicked either to BuyBottles or to a social reward. The store answers later
 * through ProcessPurchase, which maps the product id to a coin amount, or through
 * OnPurchaseFailed, which sends an analytics event and shows a dialog.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class BottlesMenuController : MonoBehaviour, IStoreListener
{
    #region Values

    /// <summary>
    /// Set to true by BuyBottles and set back to false by ProcessPurchase, OnPurchaseFailed and
    /// both dialog handlers; nothing in this class reads it.
    /// </summary>
    private bool m_PurchaseInProgress = false;

    /// <summary>
    /// Row ids are used for the lookup in DisplayContent and as the case labels in
    /// OnBottlesButtonClicked, so a row's Id must match its constant exactly.
    /// </summary>
    private const string UpgradeEverythingButtonId = "UpgradeEverything";
	private const string UpgradeEverythingButtonId1 = "UpgradeEverything1";
	private const string UpgradeEverythingButtonId2 = "UpgradeEverything2";
	private const string UpgradeEverythingButtonId3 = "UpgradeEverything3";
	private const string UpgradeEverythingButtonId4 = "UpgradeEverything4";

	/// <summary>
	/// Amounts credited in ProcessPurchase and shown as each paid row's BottlesCount; the amount
	/// with suffix N pairs with the product id with suffix N, and the unsuffixed amount pairs with
	/// the unsuffixed id.
	/// </summary>
	private const int UpgradeEverythingBottlesQuantity = 7500; // $0.99
	private const int UpgradeEverythingBottlesQuantity1 = 45000; // $4.99
	private const int UpgradeEverythingBottlesQuantity2 = 180000; // $19.99
	private const int UpgradeEverythingBottlesQuantity3 = 500000; // $49.99
	private const int UpgradeEverythingBottlesQuantity4 = 1200000; // $99.99

	/// <summary>
	/// BuyBottles passes these strings to WithStoreSpecificID, while ProcessPurchase compares them
	/// with the purchased product's definition id; a bundle is bought and credited only when both
	/// ids equal the same string.
	/// </summary>
	private static string UpgradeEverythingInAppPurchaseId = "com.ixvonex.upgrade1";
	private static string UpgradeEverythingInAppPurchaseId1 = "com.ixvonex.upgrade2";
	private static string UpgradeEverythingInAppPurchaseId2 = "com.ixvonex.upgrade3";
	private static string UpgradeEverythingInAppPurchaseId3 = "com.ixvonex.upgrade4";
	private static string UpgradeEverythingInAppPurchaseId4 = "com.ixvonex.upgrade5";
	/// <summary>
	/// No row uses this id and no branch in ProcessPurchase matches it, so a purchase of it credits
	/// no coins but still shows the success dialog.
	/// </summary>
	private static string UpgradeEverythingInAppPurchaseId5 = "com.ixvonex.removeads";

	/// <summary>
	/// Collects the six product ids in declaration order.
	/// </summary>
	private static string[] InAppPurchaseIds = new string[] { UpgradeEverythingInAppPurchaseId, UpgradeEverythingInAppPurchaseId1, UpgradeEverythingInAppPurchaseId2, UpgradeEverythingInAppPurchaseId3, UpgradeEverythingInAppPurchaseId4, UpgradeEverythingInAppPurchaseId5 };

    private const string ShareOnFacebookButtonId = "ShareOnFacebook";
    /// <summary>
    /// Each social amount is shown as its row's BottlesCount and is credited by the handler that
    /// OnBottlesButtonClicked picks for that id.
    /// </summary>
    private const int ShareOnFacebookBottlesQuantity = 500;

    private const string ShareOnTwitterButtonId = "ShareOnTwitter";
    private const int ShareOnTwitterBottlesQuantity = 500;

    private const string LikeOnFacebookButtonId = "LikeOnFacebook";
    private const int LikeOnFacebookBottlesQuantity = 1000;

    private const string FollowOnTwitterButtonId = "FollowOnTwitter";
    private const int FollowOnTwitterBottlesQuantity = 1000;

    private const string SubscribeOnYoutubeButtonId = "SubscribeOnYoutube";
    private const int SubscribeOnYoutubeBottlesQuantity = 1000;

    private const string ReviewInAppStoreButtonId = "ReviewInAppStore";
    private const int ReviewInAppStoreBottlesQuantity = 500;

    /// <summary>
    /// The value is appended after the button id rather than placed before it, so the Like row's
    /// key is "LikeOnFacebook" + "IsBought" = "LikeOnFacebookIsBought". InitButtons reads this key
    /// and MarkButtonAsBought writes it.
    /// </summary>
    private const string IsBoughtPlayerPrefsPrefix = "IsBought";

    /// <summary>
    /// Decides the branch in OnBottlesButtonClicked: start a store purchase, or dispatch on the
    /// row's Id to a social handler.
    /// </summary>
    public enum BottlesButtonType
    {
        InAppPurchase,
        SocialPromotion
    }

    #region BottlesButton class

    /// <summary>
    /// A MenuListButton that draws one store row and raises BottlesButtonClicked. The static
    /// Instance is only a container: its Buttons list holds the real rows, and UncheckAll and
    /// GetNonBoughtButtonsById are called on it.
    /// </summary>
    private class BottlesButton : MenuListButton
    {
        public delegate void BottlesButtonEventsHandler(BottlesButton button);
       
        /// <summary>
        /// Shared statically so the static MarkButtonAsBought can reach the rows; every call to
        /// InitButtons replaces it with a new container.
        /// </summary>
        public static BottlesButton Instance;
       
        /// <summary>
        /// Raised from DisplayButton when the Buy button or the row background is tapped while
        /// handleTap is true. Start subscribes OnBottlesButtonClicked to it.
        /// </summary>
        public event BottlesButtonEventsHandler BottlesButtonClicked;
       
        public bool IsFree { get; set; }
        public int BottlesCount { get; set; }
        public float Price { get; set; }
       
        public Texture2D Icon { get; set; }
		
		public BottlesButtonType ButtonType { get; set; }
		public string InAppPurchaseId { get; set; }
        
        /// <summary>
        /// DisplayButton dereferences OptionsSkin for the Buy style and InGameSkin for the count
        /// font, so both must be assigned before the first draw; Start assigns them.
        /// </summary>
        public GUISkin InGameSkin { get; set; }
        public GUISkin OptionsSkin { get; set; }
        
        /// <summary>
        /// Builds five paid rows whose IsBought is always false and five social rows whose IsBought
        /// comes from PlayerPrefs. GetInt returns 0 for a missing key, which Convert.ToBoolean
        /// turns into false; any nonzero stored value turns into true.
        /// </summary>
        public static void InitButtons()
        {
            Instance =
                new BottlesButton
                    {
                        Buttons =
                            new List<MenuListButton>
                                {
                                    new BottlesButton
                                        {
                                            // Paid rows get no Icon, so DisplayButton draws their
                                            // name at nameRect.x without the icon shift.
                                            Id = UpgradeEverythingButtonId,
                                            Name = "Get 7500 coins",
                                            BottlesCount = UpgradeEverythingBottlesQuantity,
                                            IsBought = false,
                                            Price = 0.99f,
											ButtonType = BottlesButtonType.InAppPurchase,
											InAppPurchaseId = UpgradeEverythingInAppPurchaseId
                                        },
										new BottlesButton
										{
											Id = UpgradeEverythingButtonId1,
											Name = "Get 45000 coins",
											BottlesCount = UpgradeEverythingBottlesQuantity1,
											IsBought = false,
											Price = 4.99f,
											ButtonType = BottlesButtonType.InAppPurchase,
											InAppPurchaseId = UpgradeEverythingInAppPurchaseId1
										},
										new BottlesButton
										{
											Id = UpgradeEverythingButtonId2,
											Name = "Get 180000 coins",
											BottlesCount = UpgradeEverythingBottlesQuantity2,
											IsBought = false,
											Price = 19.99f,
											ButtonType = BottlesButtonType.InAppPurchase,
											InAppPurchaseId = UpgradeEverythingInAppPurchaseId2
										},
										new BottlesButton
										{
											Id = UpgradeEverythingButtonId3,
											Name = "Get 500000 coins",
											BottlesCount = UpgradeEverythingBottlesQuantity3,
											IsBought = false,
											Price = 49.99f,
											ButtonType = BottlesButtonType.InAppPurchase,
											InAppPurchaseId = UpgradeEverythingInAppPurchaseId3
										},
										new BottlesButton
										{
											Id = UpgradeEverythingButtonId4,
											Name = "Get 1200000 coins",
											BottlesCount = UpgradeEverythingBottlesQuantity4,
											IsBought = false,
											Price = 99.99f,
											ButtonType = BottlesButtonType.InAppPurchase,
											InAppPurchaseId = UpgradeEverythingInAppPurchaseId4
										},
                                    new BottlesButton
                                        {
                                            Id = ShareOnFacebookButtonId,
                                            Name = "Share Gangnam Run",
                                            BottlesCount = ShareOnFacebookBottlesQuantity,
                                            IsBought =
                                                System.Convert.ToBoolean(
                                                    PlayerPrefs.GetInt(string.Concat(ShareOnFacebookButtonId,
                                                                                     IsBoughtPlayerPrefsPrefix))),
                                            Icon = Resources.Load("facebook-share") as Texture2D,
											ButtonType = BottlesButtonType.SocialPromotion
                                        },
                                    new BottlesButton
                                        {
                                            Id = ShareOnTwitterButtonId,
                                            Name = "Tweet Gangnam Run",
                                            BottlesCount = ShareOnTwitterBottlesQuantity,
                                            IsBought =
                                                System.Convert.ToBoolean(
                                                    PlayerPrefs.GetInt(string.Concat(ShareOnTwitterButtonId,
                                                                                     IsBoughtPlayerPrefsPrefix))),
                                            Icon = Resources.Load("twitter-share") as Texture2D,
											ButtonType = BottlesButtonType.SocialPromotion
                                        },
                                    new BottlesButton
                                        {
                                            Id = LikeOnFacebookButtonId,
                                            Name = "Like On Facebook",
                                            IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(string.Concat(LikeOnFacebookButtonId, IsBoughtPlayerPrefsPrefix))),
                                            BottlesCount = LikeOnFacebookBottlesQuantity,
                                            Icon = Resources.Load("facebook-like") as Texture2D,
											ButtonType = BottlesButtonType.SocialPromotion
                                        },
                                    new BottlesButton
                                        {
                                            Id = FollowOnTwitterButtonId,
                                            Name = "Follow On Twitter",
                                            IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(string.Concat(FollowOnTwitterButtonId, IsBoughtPlayerPrefsPrefix))),
                                            BottlesCount = FollowOnTwitterBottlesQuantity,
                                            Icon = Resources.Load("twitter-follow") as Texture2D,
											ButtonType = BottlesButtonType.SocialPromotion
                                        },
                                    new BottlesButton
                                        {
                                            Id = SubscribeOnYoutubeButtonId,
                                            Name = "Subscribe On YouTube",
                                            IsBought = System.Convert.ToBoolean(PlayerPrefs.GetInt(string.Concat(SubscribeOnYoutubeButtonId, IsBoughtPlayerPrefsPrefix))),
                                            BottlesCount = SubscribeOnYoutubeBottlesQuantity,
                                            Icon = Resources.Load("youtube-subscribe") as Texture2D,
											ButtonType = BottlesButtonType.SocialPromotion
                                        }
                                    }
                    };
        }
        
        /// <summary>
        /// Every rect's y is shifted by padding, which places the row vertically. Drawing order is
        /// Buy button, background, icon, name, coin count, then price. When handleTap is false the
        /// controls are still drawn, but a click is ignored.
        /// </summary>
        public override void DisplayButton(float padding, bool handleTap)
        {
            GUI.skin = MenuSkin;
            
            // Start assigns buttonsInfo, a BottlesButtonInfo, to every row's Info, so this cast
            // holds; any other ButtonInfo type would throw InvalidCastException.
            BottlesButtonInfo rectsInfo = (BottlesButtonInfo)Info;
            
			// A new style is copied from OptionsSkin.button on each draw, so changing the font and
			// top padding does not alter the shared skin.
			GUIStyle buyButtonStyle = new GUIStyle(OptionsSkin.button) { font = ButtonNameFont, padding = { top = 2 } };
            if (GUI.Button(
                   Tools.ScaledRect(rectsInfo.buyButtonRect.x, rectsInfo.buyButtonRect.y + padding, rectsInfo.buyButtonRect.width, rectsInfo.buyButtonRect.height), "Buy", buyButtonStyle) && handleTap)
            {
                Debug.Log(string.Concat("Buy button '", Name, "' clicked"));
                // The check guards against a row that has no subscriber yet, for example one drawn
                // before Start wired it up.
                if (BottlesButtonClicked != null)
                {
                    BottlesButtonClicked(this);
                }
            }
           
            GUIStyle backgroundStyle = new GUIStyle() { normal = { background = ButtonBackground } };
            // A tap on the background unchecks every row in the container, checks this one and
            // then raises the same event as Buy. A tap anywhere on the row therefore also starts
            // the purchase or the reward.
            if (AudioController.ButtonSound(Tools.ScaledRect(rectsInfo.backgroundRect.x, rectsInfo.backgroundRect.y + padding, rectsInfo.backgroundRect.width, rectsInfo.backgroundRect.height, true, false), string.Empty, backgroundStyle) && handleTap)
            {
                Instance.UncheckAll();
                SetChecked(this);
                
                if (BottlesButtonClicked != null)
                {
                    BottlesButtonClicked(this);
                }
            }
            
            // The icon is drawn as a button, but the result is discarded, so tapping the icon
            // triggers nothing here.
            if (Icon != null)
            {
                GUIStyle iconStyle = new GUIStyle { normal = { background = Icon } };
                AudioController.ButtonSound(Tools.ScaledRect(rectsInfo.iconRect.x, rectsInfo.iconRect.y + padding, rectsInfo.iconRect.width, rectsInfo.iconRect.height), string.Empty, iconStyle);
            }
         
            GUIStyle nameStyle = new GUIStyle { font = ButtonNameFont,fontSize = MenuFontController.getFontSize() };
            nameStyle.alignment = TextAnchor.MiddleLeft;
            nameStyle.normal.textColor = new Color(1f, 1f, 1f);
            // When an icon exists, the name moves right by iconPadding.width + iconRect.width. For
            // example, 20 + 64 shifts the label 84 units before scaling.
            GUI.Label(
                Tools.ScaledRect(
                    rectsInfo.nameRect.x + (Icon != null ? (rectsInfo.iconPadding.width + rectsInfo.iconRect.width) : 0f),
                    rectsInfo.nameRect.y + padding, rectsInfo.nameRect.width, rectsInfo.nameRect.height), Name, nameStyle);

			// These lines change the font sizes of the skin assigned to GUI.skin, and GUI drawn
			// later with that skin keeps the new sizes.
			GUI.skin.button.fontSize = MenuFontController.getFontSize();
			GUI.skin.label.fontSize = MenuFontController.getFontSize();

            GUIStyle getAmountStyle = new GUIStyle { font = InGameSkin.font };
            getAmountStyle.alignment = TextAnchor.MiddleRight;
			getAmountStyle.fontSize = MenuFontController.getFontSize();
            // Bought rows show their count in dark teal and all other rows in white.
            getAmountStyle.normal.textColor =!IsBought ? new Color(1f, 1f, 1f) : new Color(0.04f, 0.25f, 0.25f);
            // N0 adds group separators for the current culture; in en-US, 1200000 is shown as
            // "1,200,000".
            GUI.Label(Tools.ScaledRect(rectsInfo.bottlesRect.x, rectsInfo.bottlesRect.y + padding, rectsInfo.bottlesRect.width, rectsInfo.bottlesRect.height), string.Format("{0:N0}",BottlesCount), getAmountStyle);

            GUIStyle getPriceStyle = new GUIStyle { font = rectsInfo.priceFont };
            getPriceStyle.alignment = TextAnchor.MiddleRight;
            getPriceStyle.normal.textColor = new Color(1f, 1f, 1f);
            // The price comes from the hard-coded Price property, not from store metadata; 0.99f
            // formats as "$0.99".
            GUI.Label(Tools.ScaledRect(rectsInfo.priceRect.x, rectsInfo.priceRect.y + padding, rectsInfo.priceRect.width, rectsInfo.priceRect.height), string.Format("${0:0.00}", Price), getPriceStyle);
        }
    }
    
    #endregion

    #region BottlesButtonInfo class

    /// <summary>
    /// Serializable so the inspector can edit buttonsInfo. Every rect passes through
    /// Tools.ScaledRect with the row padding added to its y before drawing.
    /// </summary>
    [System.Serializable]
    public class BottlesButtonInfo : MenuListButton.ButtonInfo
    {
        public Rect iconRect;
        public Rect bottlesRect;
        public Rect priceRect;
        public Font priceFont;
        public Rect iconPadding;
        public Rect buyButtonRect;
    }
    
    #endregion
    
    /// <summary>
    /// Inspector values that Start copies into each row. A single buttonsInfo is used as both Info
    /// and CheckedInfo, so checked and unchecked rows share one layout.
    /// </summary>
    public GUISkin menuSkin;
    public GUISkin optionsSkin;
    public GUISkin inGameSkin;
    public Texture2D buttonBackground;
    public BottlesButtonInfo buttonsInfo;
    public Font buttonNameFont;
    /// <summary>
    /// Passed unchanged to MenuScreen.DisplayButtonsSeries.
    /// </summary>
    public MenuScreen.ButtonsSeriesInfo seriesInfo;

    public Rect backButtonRect;
    public Rect bannerRect;
    
    public GUIStyle customGUIStyle;
	#endregion

	#region Handlers

    private static bool IsIpad()
    {
		return false;
    }
	
	/// <summary>
	/// Needs a MenuScreen on the same GameObject. InitButtons runs before the loop, so the handlers
	/// attach to the fresh rows. The foreach casts each MenuListButton to BottlesButton, which
	/// holds because InitButtons creates only BottlesButton rows.
	/// </summary>
	private void Start()
	{
		GetComponent<MenuScreen>().OnNonScrollViewGUI += DisplayContent;
		BottlesButton.InitButtons();
		foreach (BottlesButton button in BottlesButton.Instance.Buttons)
		{
			button.ButtonBackground = buttonBackground;
			button.MenuSkin = menuSkin;
			button.Info = buttonsInfo;
			button.CheckedInfo = buttonsInfo;
			button.OptionsSkin = optionsSkin;
			button.InGameSkin = inGameSkin;
			button.ButtonNameFont = buttonNameFont;
            button.BottlesButtonClicked += OnBottlesButtonClicked;
		}

	}

	private void OnEnable()
	{
	}

	// The store answers the listener it was initialized with: when this screen goes, the next one initializes its own.
	private void OnDestroy()
	{
		// Clearing both fields makes the next Awake take the Initialize branch, because Awake
		// checks these two. m_extensions is left set, and Awake does not test it.
		PurchaseManager.m_Controller = null;
		PurchaseManager.m_AppleExtensions = null;
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
		

	}

    /// <summary>
    /// Draws the five paid rows inside a group that starts 80 scaled units down the screen. The
    /// list passed in is whatever GetNonBoughtButtonsById returns for the five paid ids.
    /// </summary>
    private void DisplayContent(bool handleTap)
    {
        float offset = 80f;
        GUI.BeginGroup(new Rect(0f, Tools.ScaleScalar(offset), Screen.width, Screen.height));
        offset += GetComponent<MenuScreen>().DisplayButtonsSeries("Paid coins", BottlesButton.Instance.GetNonBoughtButtonsById(new List<string> { UpgradeEverythingButtonId, UpgradeEverythingButtonId1, UpgradeEverythingButtonId2, UpgradeEverythingButtonId3, UpgradeEverythingButtonId4 }), seriesInfo, handleTap);
        GUI.EndGroup();
    }
    
    /// <summary>
    /// A banner tap buys the first bundle directly, without the row event. The Back button unchecks
    /// all rows and switches the UI to StoreMenu.
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = menuSkin;
		if(AudioController.ButtonSound(Tools.ScaleRect(bannerRect), string.Empty, customGUIStyle))
		{
			BuyBottles(UpgradeEverythingInAppPurchaseId);
		}
		
		if(AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true, false),"Back"))
        {
			BottlesButton.Instance.UncheckAll();
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.StoreMenu);
		}
    }

    /// <summary>
    /// Social rows are dispatched by Id. An id with no case falls through and does nothing.
    /// </summary>
    private void OnBottlesButtonClicked(BottlesButton button)
    {
		switch (button.ButtonType)
		{
			case BottlesButtonType.InAppPurchase:
				BuyBottles(button.InAppPurchaseId);
			break;
			case BottlesButtonType.SocialPromotion:
				switch (button.Id)
				{
					case ShareOnFacebookButtonId:
						ShareOnFacebook();
					break;
						case ShareOnTwitterButtonId:
						ShareOnTwitter();
					break;
					case LikeOnFacebookButtonId:
						LikeOnFacebook();
					break;
					case FollowOnTwitterButtonId:
						FollowOnTwitter();
					break;
					case SubscribeOnYoutubeButtonId:
						SubscribeOnYoutube();
					break;
					case ReviewInAppStoreButtonId:
						ReviewInAppStore();
					break;
				}
			break;
		}
		

    }

    #endregion

    #region Actions

    /// <summary>
    /// Caches the controller and extensions in PurchaseManager so later screens can skip
    /// initialization, and registers OnDeferred. Awake also calls this directly with the cached
    /// values. Only products with availableToPurchase get their metadata logged.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized before Available items:");
        Debug.Log("OnInitialized before Available items print:");
        PurchaseManager.m_Controller = controller;
        PurchaseManager.m_extensions = extensions;
        PurchaseManager.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        PurchaseManager.m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        foreach (Product prod in controller.products.all)
        {
            Debug.Log("product for user:" + prod.metadata.localizedTitle);
            if (prod.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                    new[]
                    {prod.metadata.localizedTitle,
                                                        prod.metadata.localizedDescription,
                                                        prod.metadata.isoCurrencyCode,
                                                        prod.metadata.localizedPrice.ToString(),
                                                        prod.metadata.localizedPriceString
                    }));
            }
        }
    }
    /// <summary>
    /// The definition id is compared with each of the five bundle ids; because the ids are
    /// distinct, at most one branch credits coins. Returning Complete tells Unity IAP the
    /// transaction is finished, so the store does not deliver it again.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        m_PurchaseInProgress = false;
        PurchaseManager.saveStoreProds(PurchaseManager.m_Controller);
			
        Debug.Log("BottelsMenuController : Purchase successful");
        if (e.purchasedProduct.definition.id == UpgradeEverythingInAppPurchaseId)
        {
            AddBottlesToTotalBottlesCount(UpgradeEverythingBottlesQuantity);
        }

		if (e.purchasedProduct.definition.id == UpgradeEverythingInAppPurchaseId1)
		{
			AddBottlesToTotalBottlesCount(UpgradeEverythingBottlesQuantity1);
		}

		if (e.purchasedProduct.definition.id == UpgradeEverythingInAppPurchaseId2)
		{
			AddBottlesToTotalBottlesCount(UpgradeEverythingBottlesQuantity2);
		}

		if (e.purchasedProduct.definition.id == UpgradeEverythingInAppPurchaseId3)
		{
			AddBottlesToTotalBottlesCount(UpgradeEverythingBottlesQuantity3);
		}

		if (e.purchasedProduct.definition.id == UpgradeEverythingInAppPurchaseId4)
		{
			AddBottlesToTotalBottlesCount(UpgradeEverythingBottlesQuantity4);
		}

        GetComponent<MenuScreen>().ShowDialog("Purchase successful",
            "The purchase was done successfully.",
            MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Sends a "Purchase" analytics event with Action "Failed", the store-specific id and the
    /// reason, then shows a dialog for the reason. A reason without a case only logs and sends the
    /// event.
    /// </summary>
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        m_PurchaseInProgress = false;

        const string EventName = "Purchase";
        var Parameters = new Dictionary<string, object>();
        Parameters.Add("Action", "Failed");
        // Concatenating with "" turns a null id into an empty string, so the dictionary value is
        // never null.
        Parameters.Add("Product", "" + item.definition.storeSpecificId);
        Parameters.Add("Message", r.ToString());
        Analytics.CustomEvent(EventName, Parameters);

        switch (r)
        {
            case PurchaseFailureReason.PurchasingUnavailable:
                //Purchasing is unavailable for this device/user:
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Purchase Failed : Purchasing is unavaiable.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed : Purchasing is unavaiable");

                break;

            case PurchaseFailureReason.ExistingPurchasePending:
                //Attempted to make a new purchase while there is an pending purchase.
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Purchase Failed : Existing purchase is pending for processing.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed : Existing purchase is pending for processing");
                break;
            case PurchaseFailureReason.ProductUnavailable:
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Products is not available any more.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed : Products is not available any more");

                break;
            case PurchaseFailureReason.SignatureInvalid:
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Purchase Failed : Invalid signature.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed : Invalid signature ");
                break;
            case PurchaseFailureReason.UserCancelled:
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Purchase Failed : Cancled by you.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed : Cancled by you");
                break;
            case PurchaseFailureReason.PaymentDeclined:
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Purchase Failed : Payment declined.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed : Payment declined  ");
                break;
            case PurchaseFailureReason.Unknown:
                GetComponent<MenuScreen>().ShowDialog("Warning!",
                    "Sorry, Purchase Failed for unknow reason.",
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
                Debug.Log("Purchase Failed for unknow reason");
                break;
        }
    }

    /// <summary>
    /// Only logs the reason: nothing is retried, no dialog is shown and PurchaseManager's fields
    /// stay as they were.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {

            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");

                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");

                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");

                break;
        }
    }

    /// <summary>
    /// Awake runs before Start. The reuse branch calls OnInitialized at once; Initialize is
    /// asynchronous and later calls OnInitialized or OnInitializeFailed on this object.
    /// </summary>
    private void Awake()
    {
        if (PurchaseManager.m_Controller != null && PurchaseManager.m_AppleExtensions != null)
            this.OnInitialized(PurchaseManager.m_Controller, PurchaseManager.m_extensions);
        else{
            Debug.Log("Before Initializeing:" + this.gameObject.name);
            UnityPurchasing.Initialize(this, PurchaseManager.getConfigurationBuilder());
            Debug.Log("Afetr Initializeing:" + this.gameObject.name);
        }

    }

    /// <summary>
    /// Looks up the product by store-specific id and starts the purchase; the result arrives later
    /// through ProcessPurchase or OnPurchaseFailed. Needs PurchaseManager.m_Controller to be set by
    /// an earlier initialization.
    /// </summary>
    private void BuyBottles(string prod_id)
    {
        Debug.Log("enabling Buy Button listener " + prod_id);
        Product prod = PurchaseManager.m_Controller.products.WithStoreSpecificID(prod_id);
        PurchaseManager.m_Controller.InitiatePurchase(prod);
        Debug.Log("starter + " + prod.definition.storeSpecificId);

        const string EventName = "Purchase";
        var Parameters = new Dictionary<string, object>();
        Parameters.Add("Action", "Started");
        Parameters.Add("Product", "" + prod.definition.storeSpecificId);
        Analytics.CustomEvent(EventName, Parameters);
        m_PurchaseInProgress = true;

    }

    /// <summary>
    /// Only logs; the success flag is ignored.
    /// </summary>
    private void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.");
    }

    /// <summary>
    /// Registered in OnInitialized for purchases awaiting approval; it only logs.
    /// </summary>
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    /// <summary>
    /// Starts a purchase for each product that has a receipt or whose ProductType name is not
    /// "Subscription"; a subscription without a receipt is skipped. Each started purchase sends the
    /// same analytics event as BuyBottles.
    /// </summary>
    private void InitUI(IEnumerable<Product> items)
    {

        foreach (var item in items)
        {

            if (item.hasReceipt
                || !item.definition.type.ToString().Equals("Subscription"))
            {
                Debug.Log("processing items " + item.definition.id);
            }
            else
            {
                Debug.Log("Skipping processing item " + item.definition.id);
                continue;
            }
            
            Debug.Log("enabling Buy Button listener " + item.definition.storeSpecificId);
            Product prod = PurchaseManager.m_Controller.products.WithStoreSpecificID(item.definition.storeSpecificId);
            PurchaseManager.m_Controller.InitiatePurchase(prod);
            Debug.Log("starter + " + prod.definition.storeSpecificId);

            const string EventName = "Purchase";
            var Parameters = new Dictionary<string, object>();
            Parameters.Add("Action", "Started");
            Parameters.Add("Product", "" + prod.definition.storeSpecificId);
            Analytics.CustomEvent(EventName, Parameters);
        }

    }

    public void InitPurchaseProcess()
    {
        Debug.Log("InitPurchaseProcess .");
    }

    /// <summary>
    /// Both dialog callbacks only log and clear the purchase flag; the success argument is ignored.
    /// </summary>
    private void OnDialogOkClicked(bool success) {
        Debug.Log("OnDialogOkClicked .");
        m_PurchaseInProgress = false;
    }
    private void OnDialogCancelClicked(bool success)
    {
        Debug.Log("OnDialogCancelClicked .");
        m_PurchaseInProgress = false; 
    }

    private static void ShareOnFacebook()
    {
    }
    private static void ShareOnTwitter()
    {
    }
    /// <summary>
    /// Credits the amount first and then stores the bought flag, so the next InitButtons reads the
    /// row back as bought.
    /// </summary>
    private static void LikeOnFacebook()
    {
		AddBottlesToTotalBottlesCount(LikeOnFacebookBottlesQuantity);
		MarkButtonAsBought(LikeOnFacebookButtonId);
    }
    private static void FollowOnTwitter()
    {
        AddBottlesToTotalBottlesCount(FollowOnTwitterBottlesQuantity);
		MarkButtonAsBought(FollowOnTwitterButtonId);
    }
    private static void SubscribeOnYoutube()
    {
        AddBottlesToTotalBottlesCount(SubscribeOnYoutubeBottlesQuantity);
		MarkButtonAsBought(SubscribeOnYoutubeButtonId);
    }
    private static void ReviewInAppStore()
    {
        AddBottlesToTotalBottlesCount(ReviewInAppStoreBottlesQuantity);
		MarkButtonAsBought(ReviewInAppStoreButtonId);
    }
    /// <summary>
    /// Forwards the amount to the StatsController singleton, which holds the coin total.
    /// </summary>
    private static void AddBottlesToTotalBottlesCount(int addBottleCount)
    {
        StatsController.Instance.BuyBottleOnStore(addBottleCount);
    }
    
    /// <summary>
    /// Sets IsBought on every row with a matching id, which turns its count dark, and writes 1 to
    /// the key id + "IsBought". If no row has the id, nothing is saved. PlayerPrefs.Save is not
    /// called here, so the write reaches disk when Unity next saves preferences.
    /// </summary>
    private static void MarkButtonAsBought(string buttonId)
    {
        foreach (BottlesButton buttonInfo in BottlesButton.Instance.Buttons)
        {
            if (buttonInfo.Id == buttonId)
            {
                Debug.Log(buttonInfo.Id);
                buttonInfo.IsBought = true;
                PlayerPrefs.SetInt(string.Concat(buttonInfo.Id, IsBoughtPlayerPrefsPrefix), 1);
            }
        }
    }
    
    #endregion

}
