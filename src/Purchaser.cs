using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

// Deriving the Purchaser class from IStoreListener enables it to receive messages
// from Unity Purchasing.
public class Purchaser : MonoBehaviour, IStoreListener
{
    /// <summary>
    /// Static, so the controller outlives this component and is shared by every Purchaser; Start
    /// skips initialization once it is set.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    /// <summary>
    /// Set together with m_StoreController in OnInitialized; IsInitialized needs both.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

    // General product identifiers for the consumable, non-consumable, and subscription products.
    public static string kProductIDConsumable = "consumable";
    public static string kProductIDNonConsumable = "nonconsumable";
    public static string kProductIDSubscription = "subscription";

    /// <summary>
    /// Inspector-set store ids; each serves both as the id registered with the store and as the key
    /// matched in ProcessPurchase.
    /// </summary>
    public string starter;
    public string goldOnSale;
    public string rookie;
    public string contender;
    public string atp100;
    public string atp250;
    public string atp500;
    public string atp1000;
    public string grandslam;
    public string atpfinal;
    public string pack18000;
    public string pack7200;
    public string pack4400;
    public string pack2800;
    public string pack1400;
    public string pack600;
    public string vip30;
    public string vip365;
    public string maxEnergy;

    public GameObject buttonstarter;
    public GameObject buttongoldOnSale;
    public GameObject buttonRookie;
    public GameObject buttoncontender;
    public GameObject buttonatp100;
    public GameObject buttonatp250;
    public GameObject buttonatp500;
    public GameObject buttonatp1000;
    public GameObject buttongrandslam;
    public GameObject buttonatpfinal;
    public GameObject buttonpack18000;
    public GameObject buttonpack7200;
    public GameObject buttonpack4400;
    public GameObject buttonpack2800;
    public GameObject buttonpack1400;
    public GameObject buttonpack600;
    public GameObject buttonvip30;
    public GameObject buttonvip365;
    /// <summary>
    /// These three buttons all show the maxEnergy price.
    /// </summary>
    public GameObject button1;
    public GameObject button2;
    public GameObject button3;
    public GameObject purchaseProcess;

    // Apple App Store-specific product identifier for the subscription product.
    private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

    // Google Play Store-specific product identifier subscription product.
    private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

    /// <summary>
    /// Entry point for UI buttons that pass a product id; it does nothing when the store is not
    /// ready or the id is unavailable.
    /// </summary>
    public void BuyConsumableWithId(string id)
    {
        BuyProductID(id);
    }

    void Start()
    {
        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }
    }

    /// <summary>
    /// Only ids added here can be priced or bought, and all of them are registered as Consumable,
    /// so the store reports every repeat purchase to ProcessPurchase.
    /// </summary>
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier.
        builder.AddProduct(starter, ProductType.Consumable);
        builder.AddProduct(goldOnSale, ProductType.Consumable);
        builder.AddProduct(rookie, ProductType.Consumable);
        builder.AddProduct(contender, ProductType.Consumable);
        builder.AddProduct(atp100, ProductType.Consumable);
        builder.AddProduct(atp250, ProductType.Consumable);
        builder.AddProduct(pack600, ProductType.Consumable);
        builder.AddProduct(pack1400, ProductType.Consumable);
        builder.AddProduct(pack2800, ProductType.Consumable);
        builder.AddProduct(pack4400, ProductType.Consumable);
        builder.AddProduct(pack7200, ProductType.Consumable);
        builder.AddProduct(pack18000, ProductType.Consumable);
        builder.AddProduct(vip30, ProductType.Consumable);
        builder.AddProduct(vip365, ProductType.Consumable);
        builder.AddProduct(maxEnergy, ProductType.Consumable);

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }

    /// <summary>
    /// Runs only from OnInitialized, once localized prices exist; every id used here must be among
    /// those added in InitializePurchasing, and each button's first child must hold a Text.
    /// </summary>
    public void UpdatePriceButton()
    {
        buttonvip30.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(vip30).metadata.localizedPriceString;
        buttonvip365.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(vip365).metadata.localizedPriceString;
        buttonstarter.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(starter).metadata.localizedPriceString;
        buttonatp100.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(atp100).metadata.localizedPriceString;
        buttonatp250.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(atp250).metadata.localizedPriceString;
        buttonRookie.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(rookie).metadata.localizedPriceString;
        buttoncontender.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(contender).metadata.localizedPriceString;
        buttongoldOnSale.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(goldOnSale).metadata.localizedPriceString;
        // Chained assignment writes the same maxEnergy price into all three labels.
        button1.transform.GetChild(0).GetComponent<Text>().text = button2.transform.GetChild(0).GetComponent<Text>().text = button3.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(maxEnergy).metadata.localizedPriceString;
        buttonpack600.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(pack600).metadata.localizedPriceString;
        buttonpack1400.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(pack1400).metadata.localizedPriceString;
        buttonpack2800.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(pack2800).metadata.localizedPriceString;
        buttonpack4400.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(pack4400).metadata.localizedPriceString;
        buttonpack7200.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(pack7200).metadata.localizedPriceString;
        buttonpack18000.transform.GetChild(0).GetComponent<Text>().text = m_StoreController.products.WithID(pack18000).metadata.localizedPriceString;
    }

    /// <summary>
    /// A failed or pending initialization leaves both references null, so every buy and restore
    /// path returns early.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable()
    {
        // Buy the consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDConsumable);
    }


    public void BuyNonConsumable()
    {
        // Buy the non-consumable product using its general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDNonConsumable);
    }


    public void BuySubscription()
    {
        // Buy the subscription product using its the general identifier. Expect a response either 
        // through ProcessPurchase or OnPurchaseFailed asynchronously.
        BuyProductID(kProductIDSubscription);
    }


    /// <summary>
    /// Silently a no-op when not initialized, when the id is not in the catalogue or when the
    /// product is not purchasable; no failure callback fires in those cases.
    /// </summary>
    void BuyProductID(string productId)
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing 
            // system's products collection.
            Product product = m_StoreController.products.WithID(productId);

            // If the look up found a product for this device's store and that product is ready to be sold ... 
            if (product != null && product.availableToPurchase)
            {
                // ... buy the product. Expect a response either through ProcessPurchase or OnPurchaseFailed 
                // asynchronously.
                m_StoreController.InitiatePurchase(product);
            }
        }
    }

    // Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
    // Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
    public void RestorePurchases()
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // No callback or message when purchasing is not ready.
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. ProcessPurchase is called
            // if there are previously purchased products to restore.
            apple.RestoreTransactions((result) => {
            });
        }
    }


    //  
    // --- IStoreListener
    //

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Overall Purchasing system, configured with products for this application.
        m_StoreController = controller;
        // Store specific subsystem, for accessing device-specific store features.
        m_StoreExtensionProvider = extensions;

        // Prices are only known after the store has answered, so labels are filled here rather
        // than in Start.
        UpdatePriceButton();
    }


    /// <summary>
    /// Nothing is retried here; the references stay null until InitializePurchasing runs again from
    /// a later Start.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
    }


    /// <summary>
    /// Ids are compared ordinally (exact case), and the first matching branch grants its reward. An
    /// id matching no branch grants nothing, but the data is still saved and the purchase
    /// completed.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // if product equal max energy
        if (String.Equals(args.purchasedProduct.definition.id, maxEnergy, StringComparison.Ordinal)){
            // Assigned, not added, so buying again leaves the same value.
            GameManager.instance.gameData.maxEnergy = 999_999_999;
            EventController.instance.UpdateUIsMenu();
            EventController.instance.UpdateShopPanelUIs();
        }
        // if product equal pack600
        else if (String.Equals(args.purchasedProduct.definition.id, pack600, StringComparison.Ordinal)){
            // Amounts granted are fixed here and are independent of the number in the product
            // field's name.
            GameManager.instance.gameData.gold += 300;
            EventController.instance.UpdateUIsMenu();
            EventController.instance.UpdateShopPanelUIs();
        }
        // if product equal VIP 30 Day
        else if (String.Equals(args.purchasedProduct.definition.id, vip30, StringComparison.Ordinal)){
            // Stored as a UTC file time, in 100-nanosecond ticks.
            GameManager.instance.gameData.previousLoginTime = DateTime.UtcNow.ToFileTimeUtc();
            if (!GameManager.instance.gameData.isVip)
            {
                // 2592000 seconds is 30 × 86400, one 30-day period.
                GameManager.instance.gameData.timeLeftVip = 2592000;
            }
            else
            {
                // Stacks on the time left: 10 days left (864000) plus 2592000 gives 3456000
                // seconds, 40 days.
                GameManager.instance.gameData.timeLeftVip += 2592000;
            }
            GameManager.instance.gameData.isVip = true;

            //Update Vip UI
            EventController2.instance.CheckForVip();
        }
        // if product equal VIP 365 Day
        else if (String.Equals(args.purchasedProduct.definition.id, vip365, StringComparison.Ordinal)){
            if (!GameManager.instance.gameData.isVip)
            {
                // 31536000 seconds is 365 × 86400.
                GameManager.instance.gameData.timeLeftVip = 31536000;
            }
            else
            {
                // Stacks on the remaining VIP time rather than restarting it.
                GameManager.instance.gameData.timeLeftVip += 31536000;
            }
            GameManager.instance.gameData.isVip = true;

            //Update Vip UI
            EventController2.instance.CheckForVip();
        }

        // if product equal Starter
        else if (String.Equals(args.purchasedProduct.definition.id, starter, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 8695;
            GameManager.instance.gameData.cash += 5000;
            GameManager.instance.gameData.energyBottle += 5;
            // Deal slots are indexed starter 0, goldOnSale 1, rookie 2, contender 3, atp100 4,
            // atp250 5; a purchase resets that slot's timer to its full dealTime.
            GameManager.instance.gameData.deal.timeRemaining[0] = GameManager.instance.gameData.deal.dealTime[0];
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
            // Closes the offer panel once its deal has been bought.
            GameManager.instance.dealPanel.gameObject.SetActive(false);
        }
        // if product equal Gold on Sales
        else if (String.Equals(args.purchasedProduct.definition.id, goldOnSale, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 4_000;
            GameManager.instance.gameData.deal.timeRemaining[1] = GameManager.instance.gameData.deal.dealTime[1];
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
            GameManager.instance.dealPanel.gameObject.SetActive(false);
        }
        // if product equal Rookie
        else if (String.Equals(args.purchasedProduct.definition.id, rookie, StringComparison.Ordinal))
        {
            GameManager.instance.gameData.cash += 8000;
            GameManager.instance.gameData.gold += 21_480;
            GameManager.instance.gameData.energyBottle += 5;
            GameManager.instance.gameData.deal.timeRemaining[2] = GameManager.instance.gameData.deal.dealTime[2];
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
            GameManager.instance.dealPanel.gameObject.SetActive(false);
        }

        // if product equal Contender
        else if (String.Equals(args.purchasedProduct.definition.id, contender, StringComparison.Ordinal)){
            GameManager.instance.gameData.cash += 16_000;
            GameManager.instance.gameData.gold += 47_730;
            GameManager.instance.gameData.energyBottle += 5;
            GameManager.instance.gameData.deal.timeRemaining[3] = GameManager.instance.gameData.deal.dealTime[3];
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
            GameManager.instance.dealPanel.gameObject.SetActive(false);
        }
        // if product equal ATP 100
        else if (String.Equals(args.purchasedProduct.definition.id, atp100, StringComparison.Ordinal)){
            GameManager.instance.gameData.cash += 32_000;
            GameManager.instance.gameData.gold += 98_545;
            GameManager.instance.gameData.energyBottle += 5;
            GameManager.instance.gameData.deal.timeRemaining[4] = GameManager.instance.gameData.deal.dealTime[4];
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
            GameManager.instance.dealPanel.gameObject.SetActive(false);
        }
        // if product equal ATP 250
        else if (String.Equals(args.purchasedProduct.definition.id, atp250, StringComparison.Ordinal)){
            GameManager.instance.gameData.cash += 3_000;
            GameManager.instance.gameData.gold += 1_991;
            GameManager.instance.gameData.energyBottle += 2;
            GameManager.instance.gameData.deal.timeRemaining[5] = GameManager.instance.gameData.deal.dealTime[5];
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
            GameManager.instance.dealPanel.gameObject.SetActive(false);
        }

        // if product equal goldPack1
        else if (String.Equals(args.purchasedProduct.definition.id, pack1400, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 600;
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
        }
        // if product equal goldPack2
        else if (String.Equals(args.purchasedProduct.definition.id, pack2800, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 1_200;
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
        }
        // if product equal goldPack3
        else if (String.Equals(args.purchasedProduct.definition.id, pack4400, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 2_400;
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
        }
        // if product equal goldPack4
        else if (String.Equals(args.purchasedProduct.definition.id, pack7200, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 8_400;
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
        }
        // if product equal goldPack5
        else if (String.Equals(args.purchasedProduct.definition.id, pack18000, StringComparison.Ordinal)){
            GameManager.instance.gameData.gold += 18_000;
            EventController.instance.UpdateGoldCash();
            EventController.instance.UpdateShopPanelUIs();
        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        GameManager.instance.SaveGameData();

        // Saving happens before Complete is returned, so the grant is persisted before the store
        // treats the purchase as finished and stops redelivering it.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
    }
}
