using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The currency shop's store: Unity IAP's listener for the emerald packs, and the exchange of
/// emeralds for gold. Purchasing is initialized once and stays so when the scene opens again.
/// </summary>
public class StoreManager : MonoBehaviour, IStoreListener
{
    public static StoreManager instance;
    public static EmptyDelegate OnStoreInitialized;

    private static IStoreController storeController;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!IsInitialized())
        {
            InitializePurchasing();
        }
    }

    private void InitializePurchasing()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string productId in (Resources.Load("EmeraldPacks") as EmeraldPacks).emeraldPacks)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return storeController != null;
    }

    public ProductMetadata getProductMetadata(string productId)
    {
        return storeController.products.WithID(productId).metadata;
    }

    public void BuyProductID(string productId)
    {
        Product product = IsInitialized() ? storeController.products.WithID(productId) : null;
        if (product != null && product.availableToPurchase)
        {
            Debug.Log("Purchasing product: " + productId);
            storeController.InitiatePurchase(product);
        }
        else
        {
            Debug.Log("BuyProductID FAIL: store not initialized or " + productId + " not available");
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("Store initialized");
        storeController = controller;
        if (OnStoreInitialized != null)
        {
            OnStoreInitialized();
        }
    }

    /// <summary>
    /// The emeralds of a pack are the third dot-separated part of its product id.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string productId = args.purchasedProduct.definition.id;
        Debug.Log("Purchase completed: " + productId);
        ProvisionManager.ProvisionEmeralds(int.Parse(productId.Split('.')[2]));
        DataManager.writePlayerPrefsToSavefile();
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }

    /// <summary>
    /// A gold pack grants its bounty in gold (GoldPurchaseCosts pairs it with its emerald cost).
    /// </summary>
    public int getGoldToPurchaseForBounty(int bounty)
    {
        return bounty;
    }

    /// <summary>
    /// With too few emeralds nothing changes; otherwise they are exchanged and the save file written.
    /// </summary>
    public void buyGoldWithEmeralds(int gold, int emeralds)
    {
        if (ProvisionManager.getEmeralds() < emeralds)
        {
            Debug.Log("Not enough emeralds to buy " + gold + " gold");
            return;
        }
        ProvisionManager.setEmeralds(ProvisionManager.getEmeralds() - emeralds);
        ProvisionManager.addGold(gold);
        DataManager.writePlayerPrefsToSavefile();
    }
}
