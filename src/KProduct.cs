/*
 * Holds a Unity IAP Product as plain strings and flags so PurchaseManager can write it to
 * PlayerPrefs with JsonUtility and read it back. The m-prefixed fields are public because
 * JsonUtility serializes public fields, not properties. Each property only reads or writes its
 * matching field. The three-argument constructor fills the catalog entries that PurchaseManager
 * registers with the store. The empty constructor is the one used by JsonUtility and
 * controllerProdsToKProds.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;


/*
 *  Serializable copy of a store product, used to persist product data as JSON.
 */
[Serializable]
public class KProduct
{
    public string mDefinitionId;
    public string mDefinitionStoreId;
    /// <summary>
    /// Holds a ProductType name as text, which getConfigurationBuilder compares against
    /// "Subscription", "NonConsumable" and "Consumable".
    /// </summary>
    public string mDefinitionType;
    /// <summary>
    /// PurchaseManager.getPurchasedProducts counts a product as purchased only when this is true.
    /// </summary>
    public bool mHasRecipt;
    public string mReceipt;
    public string mTransactionId;
    public string mMetadataLocalizedTitle;
    public string mMetadataLocalizedDescription;
    public string mMetadataLocalizedPrice;
    public string mMetadataLocalizedPriceString;

    public KProduct() { }

    /// <summary>
    /// Leaves the receipt, transaction and metadata fields null, since catalog entries built this
    /// way have not come from the store.
    /// </summary>
    public KProduct(string defId, string defStoreId, string type)
    {
        mDefinitionId = defId;
        mDefinitionStoreId = defStoreId;
        mDefinitionType = type;
    }

    public string DefinitionId
    {
        get
        {
            return this.mDefinitionId;
        }
        set
        {
            this.mDefinitionId = value;
        }
    }
    public string DefinitionStoreId
    {
        get
        {
            return this.mDefinitionStoreId;
        }
        set
        {
            this.mDefinitionStoreId = value;
        }
    }
    public string DefinitionType
    {
        get
        {
            return this.mDefinitionType;
        }
        set
        {
            this.mDefinitionType = value;
        }
    }
    public bool HasRecipt
    {
        get
        {
            return this.mHasRecipt;
        }
        set
        {
            this.mHasRecipt = value;
        }
    }
    public string Receipt
    {
        get
        {
            return this.mReceipt;
        }
        set
        {
            this.mReceipt = value;
        }
    }
    public string TransactionId
    {
        get
        {
            return this.mTransactionId;
        }
        set
        {
            this.mTransactionId = value;
        }
    }
    public string MetadataLocalizedTitle
    {
        get
        {
            return this.mMetadataLocalizedTitle;
        }
        set
        {
            this.mMetadataLocalizedTitle = value;
        }
    }
    public string MetadataLocalizedDescription
    {
        get
        {
            return this.mMetadataLocalizedDescription;
        }
        set
        {
            this.mMetadataLocalizedDescription = value;
        }
    }
    public string MetadataLocalizedPrice
    {
        get
        {
            return this.mMetadataLocalizedPrice;
        }
        set
        {
            this.mMetadataLocalizedPrice = value;
        }
    }
    public string MetadataLocalizedPriceString
    {
        get
        {
            return this.mMetadataLocalizedPriceString;
        }
        set
        {
            this.mMetadataLocalizedPriceString = value;
        }
    }
}

/*
 * 	Wrapper class for KProduct so they can be saved into the player preferences as a json string,
 * 	since JsonUtility can not serialize a top-level array or collection.
 */
[Serializable]
public class ProductsWrapper
{
    /// <summary>
    /// When saveStoreProds writes this array, its order follows the controller's products.all.
    /// </summary>
    public KProduct[] productsArray;
}
