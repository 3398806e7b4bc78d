/*
 * Keeps the store controller and extension references that GetBillingStatus.OnInitialized hands
 * over after UnityPurchasing.Initialize succeeds. Store products are converted to KProduct and
 * saved as JSON in PlayerPrefs, so purchase state can still be answered when no controller is set.
 * Every query builds its answer from getPurchasedProducts, which prefers live controller data over
 * the saved snapshot. A product counts as purchased when it has a receipt. getConfigurationBuilder
 * builds the store catalog that GetBillingStatus.Awake passes to initialization, and it draws that
 * catalog from a fixed dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using UnityEngine.Purchasing;



public class PurchaseManager
{
    public static string SETTIGS_PURCHASED_BUNDLE_KEY = "purchasedBundle";
    public static string SETTIGS_PURCHASED_PRODUCTS_KEY = "purchasedProducts";
    
    /// <summary>
    /// This is the same key that GetBillingStatus writes its day string to after initializing.
    /// </summary>
    public static string SETTIGS_LAST_UPDATE_DATE = "lastUpdateDate";

    public static string SETTIGS_BILLING_ANDROID_KEY1 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_PART1";
    public static string SETTIGS_BILLING_ANDROID_KEY2 = "YOUR_GOOGLE_PLAY_PUBLIC_KEY_PART2";

    //purchase
    public static IStoreController m_Controller;
    /// <summary>
    /// Set by GetBillingStatus.OnInitialized, which also registers the deferred-purchase listener
    /// on it.
    /// </summary>
    public static IAppleExtensions m_AppleExtensions;
    // IMPORTANT: make sure to set up a {@see IExtensionProvider} for your platform.
    public static IExtensionProvider m_extensions;
    
    //save store products and store info to show to user on the buy panel
    public static void saveStoreProds(IStoreController m_ControllerV)
    {
        // A null controller leaves both the saved JSON and m_Controller unchanged.
        if (m_ControllerV == null)
            return;

        m_Controller = m_ControllerV;
        KProduct[] prodsToSave = controllerProdsToKProds(m_Controller);

        //save json
        ProductsWrapper productsWrapper = new ProductsWrapper();
        productsWrapper.productsArray = prodsToSave;
        var jsonSave = JsonUtility.ToJson(productsWrapper);
        // Overwrites the previous snapshot, which getPurchasedProducts reads back when no
        // controller is set.
        PlayerPrefs.SetString(SETTIGS_PURCHASED_PRODUCTS_KEY, jsonSave);

        PlayerPrefs.Save();
    }

    //convert controller products to KProduct
    public static KProduct[] controllerProdsToKProds(IStoreController m_ControllerV){
        // Allocates one slot per store product, and i walks the slots in the order products.all
        // yields them.
        KProduct[] res = new KProduct[m_ControllerV.products.all.Length];

        int i = 0;
        foreach (Product evn in m_ControllerV.products.all)
        {
            KProduct kP = new KProduct();
            kP.DefinitionId = evn.definition.id;
            kP.DefinitionStoreId = evn.definition.storeSpecificId;
            kP.DefinitionType = evn.definition.type.ToString();
            kP.HasRecipt = evn.hasReceipt;
            kP.Receipt = evn.receipt;
            kP.TransactionId = evn.transactionID;
            kP.MetadataLocalizedTitle = evn.metadata.localizedTitle;
            kP.MetadataLocalizedDescription = evn.metadata.localizedDescription;
            kP.MetadataLocalizedDescription =  evn.metadata.isoCurrencyCode;
            kP.MetadataLocalizedPrice = evn.metadata.localizedPrice.ToString();
            kP.MetadataLocalizedPriceString = evn.metadata.localizedPriceString;
            res[i++] = kP;
        }

        return res;
    }
     
    /// <summary>
    /// Returns a new dictionary keyed by DefinitionId that holds only products with a receipt. It
    /// is empty, never null, when nothing is purchased or saved.
    /// </summary>
    public static Dictionary<string, KProduct> getPurchasedProducts(){
        Dictionary<string, KProduct> res = new Dictionary<string, KProduct>();

        KProduct[] arrayToWork = null;
        //first try from controller
        if(m_Controller != null){
             // Live store data takes precedence over the saved snapshot whenever m_Controller has
             // been set.
             arrayToWork = controllerProdsToKProds(m_Controller);
        }else{
            //second try from file
            string jsonSaved = null;
            // GetString with a null default returns null when nothing has been saved, which leaves
            // arrayToWork null and the result empty.
            jsonSaved = PlayerPrefs.GetString(SETTIGS_PURCHASED_PRODUCTS_KEY, null);
            if(jsonSaved != null){
                ProductsWrapper prodsWrapper = JsonUtility.FromJson<ProductsWrapper>(jsonSaved);
                arrayToWork = prodsWrapper.productsArray;
            }
        } 

        if(arrayToWork != null){
            for(int i = 0; i < arrayToWork.Length; i++){              
                // Only products that carry a receipt are added; a DefinitionId seen twice would
                // make Add throw.
                if(arrayToWork[i].HasRecipt){
                    res.Add(arrayToWork[i].DefinitionId, arrayToWork[i]);
                }
            }
        }
        return res;
    }

    //Is prod purchased (not purchasable but already purchased!!)
    public static bool isPurchasedProd(string prodId){
        // Because getPurchasedProducts never returns null, the result is simply whether prodId has
        // a receipt.
        Dictionary<string, KProduct> purchasedProds = PurchaseManager.getPurchasedProducts();

        if(purchasedProds != null){
            return purchasedProds.ContainsKey(prodId);
        }

        return false;
    }

    //return true if open all letters is yur
    public static bool isOpenAllLetters(){
        Dictionary<string, KProduct> purchasedProds = PurchaseManager.getPurchasedProducts();
        
        // Returns true as soon as any product has a receipt, whichever product it is.
        if(purchasedProds != null && purchasedProds.Count > 0){
            Debug.Log("isOpenAllLetters = true");
            return true;
        }
        Debug.Log("isOpenAllLetters = false");
        return false;
    }

    //get purchesed CoutProducts
    public static int getCountPurchasedProducts(){
        Dictionary<string, KProduct> purchasedProds = getPurchasedProducts();
        
        if(purchasedProds != null){
            return purchasedProds.Count;
        }
        return 0;
    }

    //ger max images for letter
    public static int getMaxImagesForLetter(){
        // Stays 1 unless one of the listed product ids has a receipt, in which case it becomes 3.
        int res = 1;

        Dictionary<string, KProduct> purchasedProds = getPurchasedProducts();
        if(purchasedProds != null){
            if(    purchasedProds.ContainsKey("learning.ar.unlock.all.letters.subscription.month")
                || purchasedProds.ContainsKey("learning.ar.unlock.all.letters.subscription.3.month")
                || purchasedProds.ContainsKey("learning.ar.unlock.all.letters.subscription.6.month")
                || purchasedProds.ContainsKey("learning.ar.unlock.all.letters.subscription.1.year")
                || purchasedProds.ContainsKey("learning.ar.open.all.letters.managed")){
                    res = 3;
                } 
        }
        return res;
    }

    #region UnityPurchase

    /// <summary>
    /// Guards the one-time build of prodsDic so that concurrent callers do not both fill it.
    /// </summary>
    private static readonly object _locker = new object();
    public static Dictionary<string, KProduct> prodsDic;
    private static Dictionary<string, KProduct> getProductsBuilderDic()
    {
        lock (_locker) {
            // Built on the first call only; later calls return the same dictionary with its six
            // catalog entries.
            if (prodsDic == null)
            {
                prodsDic = new Dictionary<string, KProduct>();

                KProduct prod1 = new KProduct("com.ixvonex.upgrade1", "com.ixvonex.upgrade1.mac", "Consumable");
                prodsDic.Add(prod1.DefinitionId, prod1);

                KProduct prod2 = new KProduct("com.ixvonex.upgrade2", "com.ixvonex.upgrade2.mac", "Consumable");
                prodsDic.Add(prod2.DefinitionId, prod2);

                KProduct prod3 = new KProduct("com.ixvonex.upgrade3", "com.ixvonex.upgrade3.mac", "Consumable");
                prodsDic.Add(prod3.DefinitionId, prod3);

                KProduct prod4 = new KProduct("com.ixvonex.upgrade4", "com.ixvonex.upgrade4.mac", "Consumable");
                prodsDic.Add(prod4.DefinitionId, prod4);

                KProduct prod5 = new KProduct("com.ixvonex.upgrade5", "com.ixvonex.upgrade5.mac", "Consumable");
                prodsDic.Add(prod5.DefinitionId, prod5);

                KProduct prod6 = new KProduct("com.ixvonex.removeads", "com.ixvonex.removeads.mac", "Consumable");
                prodsDic.Add(prod6.DefinitionId, prod6);
            }
        }
        return prodsDic;
    }

    /// <summary>
    /// Each call creates a new builder from the same catalog.
    /// </summary>
    public static ConfigurationBuilder getConfigurationBuilder()
    {
        var module = StandardPurchasingModule.Instance();
        // Sets how the fake store that Unity IAP can fall back to behaves.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

        var builder = ConfigurationBuilder.Instance(module);
        // Routes Microsoft store purchases to the mock billing system instead of the live one.
        builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = true;
        // The Google Play public key is kept as two strings and joined here.
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey(SETTIGS_BILLING_ANDROID_KEY1 + SETTIGS_BILLING_ANDROID_KEY2);

        foreach (var prod in getProductsBuilderDic())
        {
            // Starts as Subscription, so a DefinitionType that matches none of the three names is
            // registered as a subscription; every current entry is "Consumable".
            ProductType prodType = ProductType.Subscription;

            if (prod.Value.DefinitionType.Equals("Subscription"))
            {
                prodType = ProductType.Subscription;
            }

            if (prod.Value.DefinitionType.Equals("NonConsumable"))
            {
                prodType = ProductType.NonConsumable;
            }

            if (prod.Value.DefinitionType.Equals("Consumable"))
            {
                prodType = ProductType.Consumable;
            }
            // The store-specific id is given for "MacAppStore" alone, so other stores use
            // DefinitionId.
            builder.AddProduct(prod.Value.DefinitionId, prodType, new IDs {
                { prod.Value.DefinitionStoreId, "MacAppStore"},
            });
        }
        return builder;
    }
    #endregion

}
