using UnityEngine;
using UnityEngine.Purchasing;
#if !UNITY_WSA_10_0
using UnityEngine.Purchasing.Security;
#endif
using System;

public class GetBillingStatus : MonoBehaviour, IStoreListener

{
    private static GetBillingStatus instance;
    private string nowString;

    public static GetBillingStatus GetInstance()
    {
        return instance;
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        PurchaseManager.m_Controller = controller;
        PurchaseManager.m_extensions = extensions;
        PurchaseManager.m_AppleExtensions = extensions.GetExtension<IAppleExtensions>(); ;
        PurchaseManager.m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

        Debug.Log("GetBillingStatus OnInitialized Available items:");
        foreach (var item in controller.products.all)
        {
            if (item.availableToPurchase)
            {
                Debug.Log(string.Join(" - ", new[]
                {
                item.metadata.localizedTitle,
                item.metadata.localizedDescription,
                item.metadata.isoCurrencyCode,
                item.metadata.localizedPrice.ToString(),
                item.metadata.localizedPriceString
            }));
            }
        }


        PurchaseManager.saveStoreProds(controller);


        PlayerPrefs.SetString("lastUpdateDate", nowString);
        PlayerPrefs.Save();

    }


    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    public void Awake()
    {
        if (instance != null && instance != this)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        DontDestroyOnLoad(this.gameObject);
        nowString = DateTime.UtcNow.Date + "/" + DateTime.UtcNow.Month + "/" + DateTime.UtcNow.Year;
        string lastUpdated = PlayerPrefs.GetString("lastUpdateDate", null);
        if (lastUpdated == null || !nowString.Equals(lastUpdated))
        {
            UnityPurchasing.Initialize(this, PurchaseManager.getConfigurationBuilder());
        }

    }


    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }


    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        return PurchaseProcessingResult.Complete;
    }
}
