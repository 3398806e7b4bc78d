/*
 * Drives the store screen. It builds a shared list of nine store items from saved PlayerPrefs,
 * draws them in three labelled series inside the scroll view of the attached MenuScreen, and
 * handles buying, upgrading and selecting them with coins counted by StatsController. Start must
 * run first, because it calls StoreButton.InitButtons, which fills the static StoreButton.Instance
 * that OnGUI, DisplayContent and the purchase handlers all read. A tap on an item's buy area
 * raises its OnBuyButtonClicked event, which is routed by item type to an upgrade, life or
 * location handler that takes coins, updates the item, persists keys built from its Id and records
 * analytics events. The banner starts a real-money purchase through PurchaseManager's store
 * controller instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class StoreMenuController : MonoBehaviour 
{
    #region Button IDs

    /// <summary>
    /// Button ids double as the first part of PlayerPrefs keys: Id plus a prefix or postfix, e.g.
    /// "GoldenStaff" + "Level" gives "GoldenStaffLevel", the same literal key that InitButtons
    /// reads back.
    /// </summary>
    public const string GoldenStaffButtonId = "GoldenStaff";
    public const string WormHoleButtonId = "WormHole";
    public const string WineBoosterButtonId = "WineBooster";
    public const string TigerClawButtonId = "TigerClaw";
    public const string TheFatDragonButtonId = "TheFatDragon";
    public const string HoverBoardButtonId = "HoverBoard";
    public const string StolenCapeButtonId = "StolenCape";
    public const string UFOFromPlutoButtonId = "UFOFromPluto";
    public const string SurvivalModeButtonId = "SurvivalMode";

    #endregion

    #region PlayerPrefs Keys

    /// <summary>
    /// Despite their names, LevelPlayerPrefsPrefix and BottlesCountPlayerPrefsPrefix are appended
    /// after the Id, just like IsBoughtPlayerPrefsPostfix.
    /// </summary>
    public const string LevelPlayerPrefsPrefix = "Level";
    public const string BottlesCountPlayerPrefsPrefix = "BottlesCount";
    public const string IsBoughtPlayerPrefsPostfix = "IsBought";
    /// <summary>
    /// Holds the chosen PersonController.PlayerVehicle as an int. InitButtons compares the saved
    /// value with 0, 1, 2 and 3 to decide which life item starts selected, reading a missing key as
    /// 0.
    /// </summary>
    public const string PlayerVehicleKey = "PlayerVehicle";

    #endregion

    #region Constants
    /// <summary>
    /// Store-specific product id that BuyBottles receives when the banner in OnGUI is tapped.
    /// </summary>
    static string UpgradeEverythingInAppPurchaseId = "com.ixvonex.upgrade1";
	static string UpgradeEverythingInAppPurchaseId1 = "com.ixvonex.upgrade2";
	static string UpgradeEverythingInAppPurchaseId2 = "com.ixvonex.upgrade3";
	static string UpgradeEverythingInAppPurchaseId3 = "com.ixvonex.upgrade4";
	static string UpgradeEverythingInAppPurchaseId4 = "com.ixvonex.upgrade5";
	static string UpgradeEverythingInAppPurchaseId5 = "com.ixvonex.removeads";

	static string[] InAppPurchaseIds = new string[] {UpgradeEverythingInAppPurchaseId,UpgradeEverythingInAppPurchaseId1,UpgradeEverythingInAppPurchaseId2,UpgradeEverythingInAppPurchaseId3,UpgradeEverythingInAppPurchaseId4,UpgradeEverythingInAppPurchaseId5};
	/// <summary>
	/// Reset to false by OnDialogOkClicked and OnDialogCancelClicked.
	/// </summary>
	bool m_PurchaseInProgress;

    public const int UpgradeEverythingBottlesQuantity = 7500;
	/// <summary>
	/// Besides being a coin quantity, UpgradeEverythingBottlesQuantity1 (45000) is the price of the
	/// "5 Lives" item in InitButtons.
	/// </summary>
	public const int UpgradeEverythingBottlesQuantity1 = 45000;
	public const int UpgradeEverythingBottlesQuantity2 = 180000;
	public const int UpgradeEverythingBottlesQuantity3 = 500000;
	public const int UpgradeEverythingBottlesQuantity4 = 12000000;

    /// <summary>
    /// Upper bound for power-up levels. A power-up that reaches this level is marked bought, and
    /// DisplayButton draws exactly this many level icons.
    /// </summary>
    public const int MaxPowerUpLevel = 5;
    /// <summary>
    /// Price of the next upgrade, indexed by the current level. Level 0 costs 1000 (the default in
    /// InitButtons) and level 4 costs 15000, so going from 0 to 5 costs 37000 coins in total. There
    /// is no entry for level 5, because a maxed item has no next price.
    /// </summary>
    private static readonly int[] PowerUpUpgradePrices = { 1000, 3000, 8000, 10000, 15000 };

    #endregion



    #region Fields

    public GUISkin menuSkin;
    public GUISkin inGameSkin;
    public GUISkin optionsSkin;
    public Font bottlesFont;
    public Font buttonNameFont;
    public Font descriptionFont;

    public Rect bottlesRect;
    public Rect bottlesIconRect;
    public Rect getBottlesButtonRect;
    public Rect backButtonRect;
    public Rect bannerRect;

    public Rect labelsRect;

    /// <summary>
    /// Layout for unchecked rows; DisplayButton swaps in buttonsCheckedInfo while a row is checked.
    /// </summary>
    public StoreButtonInfo buttonsInfo;
    public StoreButtonInfo buttonsCheckedInfo;
    public float labelsTopPadding;
    public float labelsBottomPadding;
    public float buttonsPadding;
    public Texture2D buttonBackground;
    public Texture2D iconBackground;
    public Texture2D bottleIcon;
    public Texture2D levelIconOn;
    public Texture2D levelIconOff;
    public Texture2D bannerTexture;

    public GUIStyle customGUIStyle;

    private static StoreButton.StoreButtonEventsHandler ss;
    #endregion

    #region Enums

    /// <summary>
    /// Selects the handler that OnBuyButtonClicked routes to. Vehicle items are also the only ones
    /// that become the saved selection when an owned row is tapped.
    /// </summary>
    public enum StoreMenuButtonType { PowerUp, Vehicle, Location }

    #endregion

    #region Member Functins

    /// <summary>
    /// Reads ownership straight from PlayerPrefs, so it does not depend on InitButtons having run.
    /// Only HoverBoard, StolenCape and UFOFromPluto are looked up, under keys such as
    /// "HoverBoardIsBought", where any nonzero value counts as owned. Every other vehicle value,
    /// including TheFatDragon, is reported as owned.
    /// </summary>
    public static bool IsVehicleBought(PersonController.PlayerVehicle vehicle)
    {
        string buttonId = null;
        switch (vehicle)
        {
            case PersonController.PlayerVehicle.HoverBoard:
                buttonId = HoverBoardButtonId;
                break;
            case PersonController.PlayerVehicle.StolenCape:
                buttonId = StolenCapeButtonId;
                break;
            case PersonController.PlayerVehicle.UFOFromPluto:
                buttonId = UFOFromPlutoButtonId;
                break;
        }
        return buttonId != null ? PlayerPrefs.GetInt(buttonId + IsBoughtPlayerPrefsPostfix) != 0 : true;
    }

    #endregion

	/// <summary>
	/// Hooks DisplayContent into the MenuScreen scroll view, rebuilds the shared item list, and
	/// gives every item the skins, fonts and textures set on this component plus the two click
	/// handlers. InitButtons must come before the loop, because the loop walks
	/// StoreButton.Instance.
	/// </summary>
	void Start () 
    {
        GetComponent<MenuScreen>().OnScrollViewGUI +=
            new MenuScreen.MenuScreenEventHandler(DisplayContent);

        // Replaces StoreButton.Instance with freshly built items, so handlers and assets attached
        // to an earlier list do not carry over.
        StoreButton.InitButtons();

        foreach (StoreButton button in StoreButton.Instance.Buttons)
        {
            button.ButtonBackground = buttonBackground;
            button.MenuSkin = menuSkin;
            button.Info = buttonsInfo;
            button.CheckedInfo = buttonsCheckedInfo;
            button.OptionsSkin = optionsSkin;
            button.InGameSkin = inGameSkin;
            button.ButtonNameFont = buttonNameFont;
            button.DescriptionFont = descriptionFont;
            button.IconBackground = iconBackground;

            button.BottleIcon = bottleIcon;
            button.LevelIconOn = levelIconOn;
            button.LevelIconOff = levelIconOff;

            button.OnBuyButtonClicked += new StoreButton.StoreButtonEventsHandler(OnBuyButtonClicked);
            button.OnStoreItemSelected += (OnStoreItemSelected);
        }
           
	}
	
    void Update()
    {
    }

    /// <summary>
    /// Draws the fixed parts of the store outside the scroll view: the purchase banner, the coin
    /// total, the coin icon, and the Get Coins and Back buttons. IMGUI can call OnGUI several times
    /// per frame, so each style here is rebuilt on every call.
    /// </summary>
    void OnGUI()
    {
        // The banner has no caption; its look comes entirely from customGUIStyle, and a tap starts
        // a real-money purchase of the first product id.
        if(AudioController.ButtonSound (Tools.ScaleRect(bannerRect),"", customGUIStyle)){
            BuyBottles(UpgradeEverythingInAppPurchaseId);
        }

        GUI.skin = menuSkin;

		//Bottles amount
		GUIStyle rankStyle = new GUIStyle() 
		{
			font = bottlesFont,
			fontSize = getFontSize(),
			alignment = TextAnchor.MiddleLeft,
			normal = {textColor = new Color(1f, 1f, 1f)}
		};
        // N0 prints the total with group separators and no decimals, e.g. 12500 as "12,500" in an
        // English culture. The font size comes from getFontSize.
        GUI.Label(Tools.ScaleRect(bottlesRect, false, false), string.Format("{0:N0}", StatsController.Instance.TotalBottles), rankStyle);

		//Bottle icon
		GUIStyle bottleIconStyle = new GUIStyle()
		{
			normal = { background = bottleIcon } 
		};
		// Drawn as a button only to show the icon texture; the click result is ignored.
		AudioController.ButtonSound(Tools.ScaleRect(bottlesIconRect, false, false), string.Empty, bottleIconStyle);

        if (AudioController.ButtonSound(Tools.ScaleRect(getBottlesButtonRect), "Get Coins"))
        {
			SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.BottlesMenu);    
        }

        // Unchecks every item before leaving, so no row is left in its checked layout when the
        // store is shown again.
        if (AudioController.ButtonSound(Tools.ScaleRect(backButtonRect, true, false), "Back"))
        {
            StoreButton.Instance.UncheckAll();
            SelectModeSceneController.Instance.SetUiType(SelectModeSceneController.UIType.MainMenu);
        }
    }

    /// <summary>
    /// Called by MenuScreen while it draws its scroll view. handleTap is passed through to each
    /// row, and DisplayButton only changes the checked row when it is true. The three series are
    /// stacked: height starts at 0 and grows by the value each DisplayButtonsSeries call returns,
    /// so each group starts where the previous one ended. For example, if the Powerups series
    /// returns 400, the Lives group begins at Tools.ScaleScalar(400), and the Unlock Levels group
    /// at the scaled sum of the first two.
    /// </summary>
    void DisplayContent(bool handleTap)
    {
        float height = 0;

        GUI.BeginGroup (new Rect(0, Tools.ScaleScalar(height), Screen.width, Screen.height));
        {
            MenuScreen.ButtonsSeriesInfo info = new MenuScreen.ButtonsSeriesInfo()
            {
                buttonsPadding = new Rect(0, 0, 0, buttonsPadding),
                labelBottomPadding = labelsBottomPadding,
                labelTopPadding = labelsTopPadding,
                labelRect = labelsRect,
            };
            // These are the Ids given to the four power-up items in InitButtons.
            height += GetComponent<MenuScreen>().DisplayButtonsSeries("Powerups",
                StoreButton.Instance.GetButtonsById(new List<string> { GoldenStaffButtonId, WormHoleButtonId, WineBoosterButtonId, TigerClawButtonId }),
                info, handleTap);
        }
        GUI.EndGroup ();

        GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(height), Screen.width, Screen.height));
        {
            // The Lives series holds the four Vehicle items, including the free default one.
            height += GetComponent<MenuScreen>().DisplayButtonsSeries("Lives", StoreButton.Instance.GetButtonsById(new List<string> 
            { TheFatDragonButtonId, HoverBoardButtonId, StolenCapeButtonId, UFOFromPlutoButtonId }), 
            new MenuScreen.ButtonsSeriesInfo()
            {
                buttonsPadding = new Rect(0, 0, 0, buttonsPadding),
                labelBottomPadding = labelsBottomPadding,
                labelTopPadding = labelsTopPadding,
                labelRect = labelsRect,
            }, handleTap);
        }
        GUI.EndGroup();

		GUI.BeginGroup(new Rect(0, Tools.ScaleScalar(height), Screen.width, Screen.height));
		{
			// Only the Survival Mode item is listed, and it is the sole Location item.
			height += GetComponent<MenuScreen>().DisplayButtonsSeries("Unlock Levels", StoreButton.Instance.GetButtonsById(new List<string> 
				{ SurvivalModeButtonId}), 
				new MenuScreen.ButtonsSeriesInfo()
				{
					buttonsPadding = new Rect(0, 0, 0, buttonsPadding),
					labelBottomPadding = labelsBottomPadding,
					labelTopPadding = labelsTopPadding,
					labelRect = labelsRect,
				}, handleTap);
		}
		GUI.EndGroup();
    }

    /// <summary>
    /// Target of every item's OnBuyButtonClicked event, which DisplayButton raises only for items
    /// not yet bought. It records the click in analytics before handing the item to the handler for
    /// its type.
    /// </summary>
    void OnBuyButtonClicked(StoreButton button)
    {
        Analytics.CustomEvent("Store Menu", new Dictionary<string, object> {
            { "OnBuyButtonClicked", button.Name }
        });

        switch (button.ButtonType)
        {
            case StoreMenuButtonType.PowerUp:
                OnUpgradePowerUpButtonClicked(button);
                break;
            case StoreMenuButtonType.Vehicle:
                OnBuyVehicleButtonClicked(button);
                break;
            case StoreMenuButtonType.Location:
                OnBuyLocationButtonClicked(button);
                break;
        }
    }

    /// <summary>
    /// Spends coins on one level of a power-up. The amount charged is button.BottlesCount, which
    /// this method sets to the next level's price after each upgrade. After a successful payment,
    /// the level is raised and saved and the power-up duration is updated. Then the item is either
    /// marked bought at MaxPowerUpLevel or given its next price. An item already at the maximum
    /// falls through with no effect.
    /// </summary>
    void OnUpgradePowerUpButtonClicked(StoreButton button)
    {
        if (button.Level < MaxPowerUpLevel)
        {
           
            Analytics.CustomEvent(button.ButtonType.ToString(), new Dictionary<string, object>
            {
                { "Name", button.Name },
                { "button.Level", button.Level }
            });

            Debug.Log("Distract gems:" + button.BottlesCount);

            // The upgrade only goes ahead when TakeBottleLikeGameCoins returns true. On false,
            // level and price are left as they were and the too-few-coins dialog is shown.
            if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount))
            {
                button.Level++;
                // The key is Id + "Level", e.g. "WormHoleLevel", which matches the literal key
                // InitButtons reads.
                PlayerPrefs.SetInt(button.Id + LevelPlayerPrefsPrefix, button.Level); 

                PowerUp.SetPowerUpDurationTimeForPowerUpType(button.PowerUpType, button.Level);

                // Example: from level 4, paying 15000 raises the level to 5, so the item is marked
                // bought and its achievement reported. No price is looked up, since
                // PowerUpUpgradePrices has no index 5.
                if (button.Level >= MaxPowerUpLevel)
                {
                    MarkItemAsBought(button);
                    ReportButtonAchievement(button);
                }
                else
                {
                    // Level is now between 1 and 4, inside the array's bounds. After the first
                    // upgrade the next price is PowerUpUpgradePrices[1] = 3000, saved under a key
                    // such as "GoldenStaffBottlesCount".
                    button.BottlesCount = PowerUpUpgradePrices[button.Level];
                    PlayerPrefs.SetInt(button.Id + BottlesCountPlayerPrefsPrefix, button.BottlesCount);
                }
            }
            else
            {
                Analytics.CustomEvent(button.ButtonType.ToString(), new Dictionary<string, object>
                {
                    { "Name", button.Name },
                    { "button.Level", button.Level },
                     { "Not enough", false},
                });
                GetComponent<MenuScreen>().ShowDialog("Get Coins", "Sorry, you have too few Coins to purchase the item.", 
                    MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null
                );
            }
        }
    }

    /// <summary>
    /// Items with a null AchievementId, the free life item and Survival Mode, report nothing.
    /// </summary>
    static void ReportButtonAchievement(StoreButton button)
    {
        if (button.AchievementId != null)
        {
            AchievementsController.ReportAchievement(button.AchievementId);
        }
    }

    /// <summary>
    /// A bought life item becomes the active one at once. The purchase is persisted first, then the
    /// vehicle is selected, then the unlock achievement is reported.
    /// </summary>
    void OnBuyVehicleButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount))
        {
            MarkItemAsBought(button);
            SelectPlayerVehicle(button); 
            ReportButtonAchievement(button);
        }
        else
        {
            Analytics.CustomEvent(button.ButtonType.ToString(), new Dictionary<string, object>
            {
                { "Name", button.Name },
                { "button.Level", button.Level },
                { "Not enough", false},
            });

            GetComponent<MenuScreen>().ShowDialog("Get Coins", "Sorry, you have too few Coins to purchase the item.", 
                MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
        }
    }

    /// <summary>
    /// Location items are only marked bought, with no selection step or achievement. A failed
    /// payment shows the dialog without an analytics event.
    /// </summary>
    void OnBuyLocationButtonClicked(StoreButton button)
    {
        if (StatsController.TakeBottleLikeGameCoins(button.BottlesCount))
        {
            MarkItemAsBought(button);
        }
        else
        {
            GetComponent<MenuScreen>().ShowDialog("Get Coins", "Sorry, you have too few Coins to purchase the item.",
                MenuScreen.DialogInfo.DialogButtonsType.Ok, null, null, null);
        }
    }

    /// <summary>
    /// Raised by DisplayButton when an owned item's row is tapped with handleTap set. Only Vehicle
    /// items react, by becoming the saved player vehicle; other types just record the tap.
    /// </summary>
    static void OnStoreItemSelected(StoreButton button)
    {
        Analytics.CustomEvent("Store Menu", new Dictionary<string, object> {
            { "OnStoreButtonClicked", button.Name }
        });

        if (button.ButtonType == StoreMenuButtonType.Vehicle)
        {
            SelectPlayerVehicle(button);
        }
    }

    /// <summary>
    /// Shared by all three purchase paths. The flag is saved as 1 under Id + "IsBought", the key
    /// that both InitButtons and IsVehicleBought read. Every item is then unchecked, so the checked
    /// layout closes after a purchase.
    /// </summary>
    static void MarkItemAsBought(StoreButton button)
    {
        button.IsBought = true;
        PlayerPrefs.SetInt(button.Id + IsBoughtPlayerPrefsPostfix, 1);
        StoreButton.Instance.UncheckAll();

        Analytics.CustomEvent(button.ButtonType.ToString(), new Dictionary<string, object>
            {
                { button.Name , "Purchased" },
            });
    }

    /// <summary>
    /// Saves the vehicle's enum value as an int, then clears the selected flag on the items before
    /// setting it on this one. DisplayButton labels the owned, selected item "Active".
    /// </summary>
    static void SelectPlayerVehicle(StoreButton button)
    {
        PlayerPrefs.SetInt(PlayerVehicleKey, (int)button.PlayerVehicle);
        StoreButton.Instance.UnselectAll();
        button.IsSelected = true;
    }

	    
    #region Menu Helpers UpgradeEverything

	/// <summary>
	/// Dialog callback that clears m_PurchaseInProgress; the success argument is not read.
	/// </summary>
	void OnDialogOkClicked(bool success) {
		Debug.Log("OnDialogOkClicked .");

		m_PurchaseInProgress = false;    
	}

	void OnDialogCancelClicked(bool success) {
		Debug.Log("OnDialogCancelClicked .");
		m_PurchaseInProgress = false;    
	}

	/// <summary>
	/// Starts a real-money purchase. The product is found in the PurchaseManager store controller
	/// by its store-specific id and handed to InitiatePurchase, and the start is logged to
	/// analytics with that id. The outcome is not handled here, because Unity IAP reports it later
	/// to its store listener.
	/// </summary>
	void BuyBottles(string prod_id){

		Debug.Log("enabling Buy Button listener "+prod_id);

		Product starterSet=
			PurchaseManager.m_Controller.products.WithStoreSpecificID (prod_id);

		PurchaseManager.m_Controller.InitiatePurchase (starterSet);
		Debug.Log("starter + "+starterSet.definition.storeSpecificId);
		Analytics.CustomEvent("Purchase", new Dictionary<string, object>
			{
				{ "Action", "Started" },
				{ "Product", ""+starterSet.definition.storeSpecificId }
			});

	}

    /// <summary>
    /// Thin wrapper that credits coins through StatsController.BuyBottleOnStore.
    /// </summary>
    static void AddBottlesToTotalBottlesCount(int addBottleCount)
    {
        StatsController.Instance.BuyBottleOnStore(addBottleCount);
    }

    /// <summary>
    /// Picks the coin-total font size from the screen height in pixels. Up to 520 gives 18, up to
    /// 1200 gives 25 (e.g. 1080), up to 1700 gives 32 (e.g. 1440), and anything taller gives 64.
    /// </summary>
    int getFontSize(){
		if (Screen.height <= 520)
		{
			return 18;
		}
		else
		if (Screen.height <= 1200)
		{
			return 25;
		}
		else
		if (Screen.height <= 1700)
		{
			return 32;
		}
		else
		{
			return 64;
		}
	}

    #endregion

    #region Nested Classes

    /// <summary>
    /// Serialized layout for one store row, extending the base button layout that supplies
    /// backgroundRect and nameRect. DisplayButton adds the row's vertical padding to each rect's y
    /// before scaling. Two instances are used, one for normal rows and one for the checked row.
    /// </summary>
    [Serializable]
    public class StoreButtonInfo : MenuListButton.ButtonInfo
    {
        public Rect iconRect;
        public Rect iconPadding;
        public Rect iconBackgroundRect;
        public Rect bottlesRect;
        public Rect descriptionRect;
        public Rect bottleIconRect;
        public Rect levelIconRect;
        /// <summary>
        /// Horizontal step between level icons: icon i is drawn at levelIconRect.x + i *
        /// levelIconPaddingX.
        /// </summary>
        public float levelIconPaddingX;
        public Rect buyButtonRect;
    }

    /// <summary>
    /// One store item, and also the container for all of them: the static Instance is itself a
    /// StoreButton whose Buttons list holds the nine real items.
    /// </summary>
    private class StoreButton : MenuListButton
    {
        public static StoreButton Instance;

        public delegate void StoreButtonEventsHandler(StoreButton button);
        /// <summary>
        /// Both events are raised from DisplayButton, and StoreMenuController subscribes to both in
        /// Start.
        /// </summary>
        public event StoreButtonEventsHandler OnBuyButtonClicked;
        public event StoreButtonEventsHandler OnStoreItemSelected;

        public StoreMenuButtonType ButtonType { get; set; }
        public PersonController.PlayerVehicle PlayerVehicle { get; set; }
        public PowerUp.PowerUpType PowerUpType { get; set; }

        /// <summary>
        /// Coin price of the item; for power-ups, the price of the next level.
        /// </summary>
        public int BottlesCount { get; set; }
        /// <summary>
        /// Power-up level from 0 to MaxPowerUpLevel. A value of -1 marks items without levels,
        /// which show no level icons and always show their description.
        /// </summary>
        public int Level { get; set; }
        public string AchievementId { get; set; }

        public GUISkin OptionsSkin { get; set; }
        public GUISkin InGameSkin { get; set; }

        public Font DescriptionFont { get; set; }

        public Texture2D IconBackground { get; set; }

        public Texture2D Icon { get; set; }
        public Texture2D BottleIcon { get; set; }
        public Texture2D LevelIconOn { get; set; }
        public Texture2D LevelIconOff { get; set; }

        /// <summary>
        /// Builds StoreButton.Instance from saved state. Power-ups read their price, bought flag
        /// and level from PlayerPrefs, defaulting to 1000 coins and level 0. The free life item is
        /// always owned at a price of 0, and it is selected when the saved vehicle value is 0 or
        /// missing. The other life items and Survival Mode have fixed prices and a saved bought
        /// flag. Icons are loaded by name from Resources.
        /// </summary>
        public static void InitButtons()
        {
            Instance = new StoreButton()
            {
                Buttons = new List<MenuListButton>()
                {
                    new StoreButton()
                    {
                        // Keys read here, such as "GoldenStaffBottlesCount", are the same strings
                        // the purchase handlers build from Id, so Id and these literals must
                        // change together.
                        Id = GoldenStaffButtonId,
                        Name = "Magnet",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.GoldenStaff,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt("GoldenStaffBottlesCount", PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("GoldenStaffIsBought")),
                        IsSelected = false,
                        Description = "Increase the duration of the Magnet",
                        Level = PlayerPrefs.GetInt("GoldenStaffLevel", 0),
                        AchievementId = AchievementsController.FullyUpgradeGoldenBarId,           
						Icon = Resources.Load("icon-golden-staff") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = WormHoleButtonId,
                        Name = "Knight Runner",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.WormHole,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt("WormHoleBottlesCount", PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("WormHoleIsBought")),
                        IsSelected = false,
                        Description = "Increase the duration of the Doodle Doo",
                        Level = PlayerPrefs.GetInt("WormHoleLevel", 0),
                        AchievementId = AchievementsController.FullyUpgradeWormholeId,
						Icon = Resources.Load("icon-wormhole") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = WineBoosterButtonId,
                        Name = "Big Bite",
                        ButtonType = StoreMenuButtonType.PowerUp, 
                        PowerUpType = PowerUp.PowerUpType.WineBooster,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt("WineBoosterBottlesCount", PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("WineBoosterIsBought")),
                        IsSelected = false,
                        Description = "Increase the duration of the Big Bite",
                        Level = PlayerPrefs.GetInt("WineBoosterLevel", 0),
                        AchievementId = AchievementsController.FullyUpgrade2XMegaBottleId,
						Icon = Resources.Load("icon-megabottle") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = TigerClawButtonId,
                        Name = "Shield",
                        ButtonType = StoreMenuButtonType.PowerUp,
                        PowerUpType = PowerUp.PowerUpType.TigerClaw,
                        PlayerVehicle = PersonController.PlayerVehicle.None,
                        BottlesCount = PlayerPrefs.GetInt("TigerClawBottlesCount", PowerUpUpgradePrices[0]),
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("TigerClawIsBought")),
                        IsSelected = false,
                        Description = "Increase the duration of the Shield",
                        Level = PlayerPrefs.GetInt("TigerClawLevel", 0),
                        AchievementId = AchievementsController.FullyUpgradeTigerClawId,
						Icon = Resources.Load("icon-lion") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = TheFatDragonButtonId,
                        Name = "Single live",
                        ButtonType = StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.TheFatDragon, 
                        BottlesCount = 0,
                        IsBought = true,
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == 0,
                        Description = "Die once and start again",
                        Level = -1,
                        AchievementId = null,
						Icon = Resources.Load("icon-dragon") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = HoverBoardButtonId,
                        Name = "2 Lives",
                        ButtonType = StoreMenuButtonType.Vehicle,
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.HoverBoard, 
                        BottlesCount = 25000,          
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("HoverBoardIsBought")),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == 1, 
                        Description = "2 Lives always when you upgrade\nto This",
                        Level = -1,
                        AchievementId = AchievementsController.UnlockHoverBoardId,
						Icon = Resources.Load("icon-hoverboard") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = StolenCapeButtonId,
                        Name = "3 Lives",
                        ButtonType = StoreMenuButtonType.Vehicle, 
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.StolenCape,
                        BottlesCount = 30000,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("StolenCapeIsBought")),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == 2, 
                        Description = "3 Lives always when you upgrade\nto this",
                        Level = -1,
                        AchievementId = AchievementsController.UnlockStolenCapeId,
						Icon = Resources.Load("icon-stolencape") as Texture2D
                    },
                    new StoreButton()
                    {
                        Id = UFOFromPlutoButtonId,
                        Name = "5 Lives",
                        ButtonType = StoreMenuButtonType.Vehicle, 
                        PowerUpType = PowerUp.PowerUpType.None,
                        PlayerVehicle = PersonController.PlayerVehicle.UFOFromPluto,
                        BottlesCount = UpgradeEverythingBottlesQuantity1,
                        IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("UFOFromPlutoIsBought")),
                        IsSelected = PlayerPrefs.GetInt(PlayerVehicleKey, 0) == 3, 
                        Description = "5 Lives always when you upgrade\nto this",
                        Level = -1,
                        AchievementId = AchievementsController.UnlockUFOfromPlutoId,
						Icon = Resources.Load("icon-ufo") as Texture2D
                    },
                    
                    new StoreButton()
                    {
                        Id = SurvivalModeButtonId,
                        Name = "Survival Mode",
                        ButtonType = StoreMenuButtonType.Location,
                        PowerUpType = PowerUp.PowerUpType.None,
						PlayerVehicle = PersonController.PlayerVehicle.None, 
						BottlesCount = 50000, 
						IsBought = Convert.ToBoolean(PlayerPrefs.GetInt("SurvivalModeIsBought")),
                        IsSelected = false, 
                        Description = "No Coins. No Run\nThink you can beat this?",
                        Level = -1,
                        AchievementId = null,
						Icon = Resources.Load("icon-survival") as Texture2D
                    },
                }
            };
        }

        #region MenuListButton Functions

        /// <summary>
        /// Draws one row at vertical offset padding. In IMGUI an earlier control takes a click
        /// before later overlapping ones, so the buy area ahead of the background keeps a buy tap
        /// from also checking the row. The buy tap is not gated by handleTap, unlike the row tap.
        /// </summary>
        public override void DisplayButton(float padding, bool handleTap)
        {
            GUI.skin = MenuSkin;

            // A checked row uses the checked layout, which can place and size every element
            // differently.
            StoreButtonInfo info = IsChecked ? (StoreButtonInfo)CheckedInfo : (StoreButtonInfo)Info;

            //Buy button
            GUIStyle buyButtonStyle = new GUIStyle(OptionsSkin.button) 
            {
                font = ButtonNameFont,
                padding = {top = 2}
            };
           
            // This invisible button takes the click in the buy area of items not yet owned. The "Buy"
            // caption drawn further down shares the same rect and its return value is ignored.
            if (!IsBought && AudioController.ButtonSound(Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height, false, false), string.Empty, buyButtonStyle))
            {
                Debug.Log("Buy button '" + Name + "' clicked");
                if (OnBuyButtonClicked != null)
                {
                    OnBuyButtonClicked(this);
                }
            }

            //Background
            GUIStyle backgroundButtonStyle = new GUIStyle()
            {
                normal = { background = ButtonBackground },
            }; 
            // A row tap checks this row only when handleTap is true, and only owned items go on to
            // raise OnStoreItemSelected.
            if (AudioController.ButtonSound(Tools.ScaledRect(info.backgroundRect.x, info.backgroundRect.y + padding, info.backgroundRect.width, info.backgroundRect.height, true, false), string.Empty, backgroundButtonStyle))
            {
                if (handleTap)
                {
                    Instance.UncheckAll();
                    SetChecked(this);

                    if (IsBought && OnStoreItemSelected != null)
                    {
                        OnStoreItemSelected(this);
                    }
                }
            }

            //Buy button
            if (!IsBought)
            {
                AudioController.ButtonSound(Tools.ScaledRect(info.buyButtonRect.x, info.buyButtonRect.y + padding, info.buyButtonRect.width, info.buyButtonRect.height, false, false), "Buy", buyButtonStyle);
            }

            //Icon
            if (Icon != null)
            {
                GUIStyle iconStyle = new GUIStyle()
                {
                    normal = { background = Icon }
                };
                AudioController.ButtonSound(Tools.ScaledRect(info.iconRect.x, info.iconRect.y + padding, info.iconRect.width, info.iconRect.height, false, false), string.Empty, iconStyle);
            }

            //Name
            GUIStyle nameStyle = new GUIStyle() 
            { 
                font = ButtonNameFont,
                fontSize = (int)(MenuFontController.getFontSize() * 0.9f),
                alignment = TextAnchor.MiddleLeft,
                  normal = { textColor = new Color(1f, 1f, 1f) }
            };
            GUI.Label(Tools.ScaledRect(info.nameRect.x, info.nameRect.y + padding, info.nameRect.width, info.nameRect.height, false, false), Name, nameStyle);

            // These change font sizes on the shared MenuSkin assigned at the top, so the change
            // carries over to later controls drawn with that skin.
            GUI.skin.button.fontSize = MenuFontController.getFontSize();
            GUI.skin.label.fontSize = MenuFontController.getFontSize();

            //Bottles
            GUIStyle bottlesStyle = new GUIStyle() 
            {
                font = InGameSkin.font,
                fontSize = (int)(MenuFontController.getFontSize() * 1.2f),
                alignment = TextAnchor.MiddleRight,
                normal = { textColor = new Color(1f, 1f, 1f) }
            };
            // Shows "Active" for the owned, selected item and "Bought" for other owned ones.
            // Otherwise it shows the price, e.g. 25000 as "25,000".
            GUI.Label(Tools.ScaledRect(info.bottlesRect.x, info.bottlesRect.y + padding, info.bottlesRect.width, info.bottlesRect.height, false, false), IsBought ? (IsSelected ? "Active" : "Bought") : string.Format("{0:N0}", BottlesCount), bottlesStyle);

            //Bottle icon
            if (!IsBought)
            {
                GUIStyle bottleIconStyle = new GUIStyle()
                {
                    normal = { background = BottleIcon }
                };
                AudioController.ButtonSound(Tools.ScaledRect(info.bottleIconRect.x, info.bottleIconRect.y + padding, info.bottleIconRect.width, info.bottleIconRect.height, false, false), string.Empty, bottleIconStyle);
            }

            //Level icons
            if (Level > -1)
            {
                // Draws all MaxPowerUpLevel icons, lighting those below Level: at Level 3, icons
                // 0, 1 and 2 are on and icons 3 and 4 are off.
                for (int i = 0; i != MaxPowerUpLevel; i++)
                {
                    GUIStyle levelIconStyle = new GUIStyle()
                    {
                        normal = { background = i <= Level - 1 ? LevelIconOn : LevelIconOff }
                    };

                    AudioController.ButtonSound(Tools.ScaledRect(info.levelIconRect.x + i * info.levelIconPaddingX, info.levelIconRect.y + padding, info.levelIconRect.width, info.levelIconRect.height, false, false), string.Empty, levelIconStyle);
                }
            }

            //Description
            if (Level == -1 || IsChecked)
            {
                GUIStyle descriptionStyle = new GUIStyle()
                {
                    font = DescriptionFont,
                    alignment = TextAnchor.MiddleLeft,
                    normal = { textColor = new Color(1f, 1f, 1f) }
                };
                // Items without levels always place their description by the unchecked layout,
                // even when checked. Power-ups show it only while checked, using the checked
                // layout.
                StoreButtonInfo descriptionInfo = Level == -1 ? (StoreButtonInfo)Info : info;
                GUI.Label(Tools.ScaledRect(descriptionInfo.descriptionRect.x, descriptionInfo.descriptionRect.y + padding, descriptionInfo.descriptionRect.width, descriptionInfo.descriptionRect.height, false, false), Description, descriptionStyle);
            }
		}

        #endregion
    }

    #endregion
}
