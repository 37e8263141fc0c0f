/*
 * Declares the Soomla store catalog: one virtual currency, seven coin packs sold through the app
 * market, one lifetime good and one empty category. The Soomla store reads these static objects
 * through the Get methods. A new pack must therefore be created as a field and also added to the
 * array that GetCurrencyPacks returns.
 */
using System.Collections.Generic;
using Soomla.Store;

public class BelmeroStore : IStoreAssets
{

    public const string GAME_CURRENCY_ITEM_ID = "currency_coin";
    public const string PACKTEST_ITEM_ID = "PN_07";
    public const string PACK01_ITEM_ID = "PN_01";
    public const string PACK02_ITEM_ID = "PN_02";
    public const string PACK03_ITEM_ID = "PN_03";
    public const string PACK04_ITEM_ID = "PN_04";
    public const string PACK05_ITEM_ID = "PN_05";
    public const string PACK06_ITEM_ID = "PN_06";
    public const string NO_ADS_LIFETIME_PRODUCT_ID = "no_adv";

    /// <summary>
    /// This item id is the same string that every pack below names as the currency it grants.
    /// </summary>
    public static VirtualCurrency GAME_CURRENCY = new VirtualCurrency(
        "Coin",                               // name
        string.Empty,                               // description
        GAME_CURRENCY_ITEM_ID                       // item id
        );

    /// <summary>
    /// Each pack takes a name, a description, an item id, a coin amount, a currency id and a market
    /// purchase. The purchase's product id is the pack's item id, and its second argument is the
    /// price. This test pack grants 450000 coins at a price of 0.
    /// </summary>
    public static VirtualCurrencyPack PACKTEST = new VirtualCurrencyPack(
       "Pack Test",
       "Add 450000 coin",
        PACKTEST_ITEM_ID,
        450000, 
        "currency_coin",
        new PurchaseWithMarket(PACKTEST_ITEM_ID, 0)
    );

    public static VirtualCurrencyPack PACK01 = new VirtualCurrencyPack(
       "Pack 01",
       "Add 1500 coin",
        PACK01_ITEM_ID, 
        1500, 
        "currency_coin", 
        new PurchaseWithMarket(PACK01_ITEM_ID, 1000)
    );

    public static VirtualCurrencyPack PACK02 = new VirtualCurrencyPack(
        "Pack 02",                       
        "Add 7000 coin",                
        PACK02_ITEM_ID,
        7000,
        "currency_coin",                 
        new PurchaseWithMarket(PACK02_ITEM_ID, 3500) 
    );

    public static VirtualCurrencyPack PACK03 = new VirtualCurrencyPack(
       "Pack 03",
       "Add 10000 coin",
        PACK03_ITEM_ID,
        10000, 
        "currency_coin",
        new PurchaseWithMarket(PACK03_ITEM_ID, 5000)
    );

    public static VirtualCurrencyPack PACK04 = new VirtualCurrencyPack(
       "Pack 04",
       "Add 20000 coin",
        PACK04_ITEM_ID,
        20000, 
        "currency_coin",
        new PurchaseWithMarket(PACK04_ITEM_ID, 20000)
    );

    public static VirtualCurrencyPack PACK05 = new VirtualCurrencyPack(
       "Pack 05",
       "Add 130000 coin",
        PACK05_ITEM_ID,
        130000, 
        "currency_coin",                 
        new PurchaseWithMarket(PACK05_ITEM_ID, 50000)
    );

    public static VirtualCurrencyPack PACK06 = new VirtualCurrencyPack(
       "Pack 06",
       "Add 450000 coin",
        PACK06_ITEM_ID,
        450000, 
        "currency_coin",                 
        new PurchaseWithMarket(PACK06_ITEM_ID, 150000)
    );

    /// <summary>
    /// The good's own item id is "no_ads", while the market purchase uses the product id "no_adv"
    /// from NO_ADS_LIFETIME_PRODUCT_ID. A lifetime good is bought once and then kept.
    /// </summary>
    public static VirtualGood NO_ADS_LTVG = new LifetimeVG(
        "No Ads",                                      // name
        "No More Ads!",                                // description
        "no_ads",                                       // item id
        new PurchaseWithMarket(NO_ADS_LIFETIME_PRODUCT_ID, 250000));

    /// <summary>
    /// The category is built with no item ids, so it groups no goods.
    /// </summary>
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
        "General", new List<string>());
    
    /// <summary>
    /// Soomla compares this number with the one it last stored to decide whether to reload the
    /// catalog, so raise it when the assets change.
    /// </summary>
    public int GetVersion()
    {
        return 1;
    }

    public VirtualCurrency[] GetCurrencies()
    {
        return new VirtualCurrency[] { GAME_CURRENCY };
    }

    public VirtualGood[] GetGoods()
    {
        return new VirtualGood[] { NO_ADS_LTVG };
    }

    public VirtualCurrencyPack[] GetCurrencyPacks()
    {
        // The test pack is returned together with the six regular packs, so it is offered in the
        // same way they are.
        return new VirtualCurrencyPack[] { PACKTEST, PACK01, PACK02, PACK03, PACK04, PACK05, PACK06};
    }

    public VirtualCategory[] GetCategories()
    {
        return new VirtualCategory[] { GENERAL_CATEGORY };
    }
}
