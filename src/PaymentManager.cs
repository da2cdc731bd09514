/*
 * Every product id is registered as consumable with Unity IAP, and the store's callback stores the
 * controller the other methods need. Until OnInitialized runs, lookups return null and purchases
 * are ignored. BuyProductByIndex logs and starts a purchase. ProcessPurchase maps the bought id
 * back to its index, adds that index's pack to the bag, sets the purchase flags, saves, and
 * refreshes the store and the popup. Returning Complete tells the store the purchase needs no
 * later confirmation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The in-app store. The products are addressed by the store's tile index: 0-5 diamond packs, 6 the
/// newbie pack, 7-15 the special packs, 16-17 the Christmas packs. A paid purchase grants its pack's
/// items (diamonds are item 5, energy item 6), marks the one-time packs and refreshes the store.
/// </summary>
public class PaymentManager : IStoreListener
{
    /// <summary>
    /// The order is the index contract: ProductIDs[i] and Packs[i] describe the same product, so
    /// the two arrays must change together.
    /// </summary>
    static readonly string[] ProductIDs =
    {
        "gem_pack_001", "gem_pack_002", "gem_pack_003", "gem_pack_004", "gem_pack_005", "gem_pack_006",
        "newbie_pack_001",
        "meteor_pack_001", "meteor_pack_002", "cleaner_pack_001", "cleaner_pack_002", "dna_pack_001", "dna_pack_002",
        "energy_pack_001", "energy_pack_002", "super_ultimate_pack",
        "xmas_gift_pack_001", "xmas_gift_pack_002",
    };

    // Each pack's items as (item id, quantity) pairs, by product index.
    static readonly int[][] Packs =
    {
        new[] { 5, 60 }, new[] { 5, 130 }, new[] { 5, 280 }, new[] { 5, 600 }, new[] { 5, 1300 }, new[] { 5, 3000 },
        new[] { 5, 50, 1, 1, 2, 1 },
        new[] { 1, 3 }, new[] { 1, 10 }, new[] { 2, 3 }, new[] { 2, 10 }, new[] { 3, 3 }, new[] { 3, 10 },
        new[] { 6, 500000 }, new[] { 6, 1200000 }, new[] { 5, 500, 1, 5, 2, 5, 3, 5 },
        new[] { 2012, 5, 5, 30 }, new[] { 2012, 15, 5, 100 },
    };

    private IStoreController _Controller;
    private IExtensionProvider _Extensions;

    public void InitializePurchasing()
    {
        // Calls after a successful start do nothing; calls made before OnInitialized start another
        // initialization.
        if (IsInitialized())
            return;
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string id in ProductIDs)
        {
            builder.AddProduct(id, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        // Only OnInitialized sets these two fields, and it sets them together.
        return _Controller != null && _Extensions != null;
    }

    public Product GetProductWithIndex(int index)
    {
        // An index outside 0 to ProductIDs.Length - 1 also gives null, so callers may pass any
        // store tile index.
        if (!IsInitialized() || index < 0 || index >= ProductIDs.Length)
            return null;
        return _Controller.products.WithID(ProductIDs[index]);
    }

    public void BuyProductByIndex(int index)
    {
        Product product = GetProductWithIndex(index);
        // A product the store marks unavailable is dropped without any message.
        if (product != null && product.availableToPurchase)
        {
            Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Shop, "Purchase", product.definition.id, 0);
            _Controller.InitiatePurchase(product);
        }
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        _Controller = controller;
        _Extensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogWarning("Store initialization failed: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        int index = System.Array.IndexOf(ProductIDs, e.purchasedProduct.definition.id);
        // An id not in ProductIDs grants nothing but is still completed.
        if (index < 0)
            return PurchaseProcessingResult.Complete;
        int[] pack = Packs[index];
        // The loop steps by two over (item id, quantity) pairs. For example, the newbie pack { 5,
        // 50, 1, 1, 2, 1 } adds 50 of item 5, then 1 each of items 1 and 2.
        for (int i = 0; i < pack.Length; i += 2)
        {
            Singleton<ItemBagManager>.Instance.UpdateBag(pack[i], pack[i + 1]);
        }
        PlayerData data = Singleton<Player>.Instance._playerData;
        // Of all the indices, only 6, 16 and 17 set a purchase flag.
        if (index == 6)
            data.NewbiePackPurchased = true;
        if (index == 16)
            data.seasonEventData.IsXmasPack1Purchase = true;
        if (index == 17)
            data.seasonEventData.IsXmasPack2Purchase = true;
        // The save comes after granting and flagging, so the items and the flags are written
        // together.
        Singleton<Player>.Instance.SaveRecord();
        Singleton<AnalyticsManager>.Instance.LogEvent(AnalyticsEventCategory.Shop, "Purchased", e.purchasedProduct.definition.id, 0);
        Singleton<AudioManager>.Instance.PlayPurchaseSoundEffect();
        Singleton<UIManager>.Instance.GetUIController<UIStore>(UITAG.Store).UpdateDiamondProduct();
        Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(Text(2097));
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("Purchase failed: " + product.definition.id + " " + reason);
        Singleton<UIManager>.Instance.GetUIController<TextPopUp>(UITAG.TextPopUp).show(Text(2300));
    }

    static string Text(int id)
    {
        // The text is looked up by its localization id in the player's current language.
        return Singleton<TableManager>.Instance._LocalizationTextTable[id].textDic[Singleton<Player>.Instance._CurrentLanguage];
    }
}
