/*
 * A single persistent instance sets up Unity IAP with a fixed catalogue of consumable power-up
 * packs, starts purchases, and adds the bought amount to locally saved power-up counts. The static
 * store controller and extension provider are filled by OnInitialized, and IsInitialized gates
 * buying, restoring and price lookup. The catalogue is rebuilt by getRawData on every call, so
 * price fields written by getAllItems or getItemWithID exist only in the array returned.
 * ProcessPurchase maps the purchased id to its pack, credits it through PowerupLoader and returns
 * Complete.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

//Documenatation https://docs.unity3d.com/ScriptReference/Purchasing.IStoreListener.html
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// The first instance is kept across scene loads. Any later one destroys its own GameObject in
    /// Awake.
    /// </summary>
    public static Purchaser instance;
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    /// <summary>
    /// Stored when BuyProductID starts a purchase and cleared when ProcessPurchase finishes one.
    /// </summary>
    private static string LOG_TAG = null;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;

            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Skips setup when the static controller was already filled by an earlier initialization.
        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
    }

    public void InitializePurchasing()
    {
        Debug.Log("Purchasing - InitializePurchasing()");

        if (IsInitialized())
        {
            return;
        }

        // Every catalogue id is registered as Consumable, so the same pack can be bought again and
        // again. Initialization is asynchronous, and its result arrives through OnInitialized or
        // OnInitializeFailed.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        PurchasableItem[] items = getRawData();
        for (int i = 0; i < items.Length; i++)
        {
            builder.AddProduct(items[i].itemId, ProductType.Consumable);
        }

        Debug.Log("Purchasing - UnityPurchasing.Initialize");
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        // Both references are set only in OnInitialized.
        return (m_StoreController != null && m_StoreExtensionProvider != null);
    }

    public void BuyProductID(string productId, string logTag)
    {
        try
        {
            if (IsInitialized())
            {
                // An unknown id gives null, and a product that is not availableToPurchase is also
                // refused. A purchase that starts reports back later through ProcessPurchase or
                // OnPurchaseFailed.
                Product product = m_StoreController.products.WithID(productId);

                LOG_TAG = logTag;

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");

            return;
        }

        // Restore runs only on iOS and macOS players through the Apple extension. Its callback
        // reports just whether the request went through; any restored transactions arrive through
        // ProcessPurchase.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");

        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // The pack's amount is added to the power-up of its type. For example, the 33 Shields
        // entry (type 1, amount 33) loads the type 1 data, adds 33 and saves.
        PurchasableItem product = getItemWithID(args.purchasedProduct.definition.id);
        if (product != null)
        {
            PowerUpItem pow = PowerupLoader.LoadPowerupData(product.itemType);
            pow.count += product.itemAmount;
            pow.SaveData();
                   
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        LOG_TAG = null;

        // Complete marks the transaction as finished, even for unrecognized ids, so the store does
        // not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Returns the first entry in catalogue order whose type matches and whose amount is at least
    /// minAmount, but only if it has a price string. If that first match has no price, it returns
    /// null without looking further. For example, type 0 with minAmount 20 gives the 33-magnet
    /// pack.
    /// </summary>
    public PurchasableItem getOneItem(int type, int minAmount)
    {
        PurchasableItem[] items = getAllItems();
        for (int i = 0; i < items.Length; i++)
        {
            if(items[i].itemType == type && items[i].itemAmount >= minAmount)
            {
                if (items[i].itemPriceString != null)
                {
                    return items[i];
                }
                else
                {
                    return null;
                }
            }
        }
        return null;
    }

    private PurchasableItem getItemWithID(string itemId)
    {
        // Builds a fresh catalogue and fills price fields only on the matching entry. It reads
        // m_StoreController directly, which its only caller, ProcessPurchase, reaches after
        // initialization.
        PurchasableItem[] items = getRawData();
        for (int i = 0; i < items.Length; i++)
        {       
            if (String.Equals(items[i].itemId, itemId, StringComparison.Ordinal))
            {
                Product product = m_StoreController.products.WithID(items[i].itemId);
                if (product != null)
                {
                    items[i].itemPriceString = product.metadata.localizedPriceString;
                    items[i].itemPriceValue = (float)product.metadata.localizedPrice;
                    items[i].itemCurencyCode = product.metadata.isoCurrencyCode;
                }
                else
                {
                    items[i].itemPriceString = null;
                    items[i].itemPriceValue = 0f;
                    items[i].itemCurencyCode = null;
                }
                return items[i];
            }
        }
        return null;
    }

    private static PurchasableItem[] getRawData()
    {

        // The constructor's type argument groups the entries into three packs each for types 0, 2,
        // 1 and 3, listed in that order. UIShopPanel fills its slots in this order, and its tab
        // ids match these types.
        return new PurchasableItem[]{
            new PurchasableItem("com.telvidex.turnright.magnets1", 0, "10 Magnets", 10, 0),
            new PurchasableItem("com.telvidex.turnright.magnets2", 0, "33 Magnets", 33, 10),
            new PurchasableItem("com.telvidex.turnright.magnets3", 0, "150 Magnets", 150, 50),

            new PurchasableItem("com.telvidex.turnright.slow1", 2, "10 Slow-motions", 10, 0),
            new PurchasableItem("com.telvidex.turnright.slow2", 2, "33 Slow-motions", 33, 10),
            new PurchasableItem("com.telvidex.turnright.slow3", 2, "150 Slow-motions", 150, 50),

            new PurchasableItem("com.telvidex.turnright.shields1", 1, "10 Shields", 10, 0),
            new PurchasableItem("com.telvidex.turnright.shields2", 1, "33 Shields", 33, 10),
            new PurchasableItem("com.telvidex.turnright.shields3", 1, "150 Shields", 150, 50),

            new PurchasableItem("com.telvidex.turnright.keys1", 3, "3 Keys", 3, 0),
            new PurchasableItem("com.telvidex.turnright.keys2", 3, "10 Keys", 10, 20),
            new PurchasableItem("com.telvidex.turnright.keys3", 3, "45 Keys", 45, 50)
        };
    }

    public PurchasableItem[] getAllItems()
    {
        PurchasableItem[] items = getRawData();
        // Without a store, the entries are returned as getRawData builds them, with no store
        // prices applied.
        if (IsInitialized() && m_StoreController != null)
        {
            for (int i = 0; i < items.Length; i++)
            {                
                Product product = m_StoreController.products.WithID(items[i].itemId);
                if (product != null)
                {                 
                    items[i].itemPriceString = product.metadata.localizedPriceString;
                    items[i].itemPriceValue = (float)product.metadata.localizedPrice;                   
                    items[i].itemCurencyCode = product.metadata.isoCurrencyCode;
                }
                else
                {
                    // Products the store does not know get a null price string and a zero price.
                    // UIShopItem then wires such a button to the purchase error dialog.
                    items[i].itemPriceString = null;
                    items[i].itemPriceValue = 0;
                    items[i].itemCurencyCode = null;
                }
            }
        }
        return items;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
