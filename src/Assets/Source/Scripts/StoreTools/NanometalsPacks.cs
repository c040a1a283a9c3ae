/*
 * Defines the store catalog handed to SoomlaStore.Initialize: one virtual currency and four
 * market-bought packs that credit it. Each pack links to the currency through
 * NANOMETALS_CURRENCY_ITEM_ID and to a market product through its own product id constant. The Get
 * methods return these static instances whenever the store asks for them. No goods or categories
 * are defined, so those getters return empty arrays.
 */
using Soomla.Store;

namespace Assets.Source.Scripts.StoreTools
{
    public class NanometalsPacks : IStoreAssets
    {
        /// <summary>
        /// The item id comes from a const declared further down; consts are compile-time values, so
        /// the order of the declarations does not matter here.
        /// </summary>
        public static VirtualCurrency NANOMETAL_CURRENCY = new VirtualCurrency(
            name: "Nanometals",
            description: string.Empty,
            itemId: NANOMETALS_CURRENCY_ITEM_ID
            );

        /// <summary>
        /// Pack item ids such as NM_5_PACK are the literal strings StoreManager passes to
        /// StoreInventory.BuyItem, so renaming one here breaks that purchase.
        /// </summary>
        public static VirtualCurrencyPack FIVENM_PACK = new VirtualCurrencyPack(
            name: "5 Nanometals",
            description: "Five nanometal",
            itemId: "NM_5_PACK",
            currencyAmount: 5,
            currencyItemId: NANOMETALS_CURRENCY_ITEM_ID,
            purchaseType: new PurchaseWithMarket(FIVE_PACK_PRODUCT_ID, 0.99)
            );

        public static VirtualCurrencyPack FIFTEENNM_PACK = new VirtualCurrencyPack(
            name: "15 Nanometals",
            description: "Fifteen nanometals",
            itemId: "NM_15_PACK",
            currencyAmount: 15,
            currencyItemId: NANOMETALS_CURRENCY_ITEM_ID,
            purchaseType: new PurchaseWithMarket(FIFTEEN_PACK_PRODUCT_ID, 1.99)
            );

        public static VirtualCurrencyPack SIXTYNM_PACK = new VirtualCurrencyPack(
            name: "60 Nanometal",
            description: "Sixty nanometals",
            itemId: "NM_60_PACK",
            currencyAmount: 60,
            currencyItemId: NANOMETALS_CURRENCY_ITEM_ID,
            purchaseType: new PurchaseWithMarket(SIXTY_PACK_PRODUCT_ID, 4.99)
            );

        public static VirtualCurrencyPack ONEHUNDRED50NM_PACK = new VirtualCurrencyPack(
            name: "150 Nunometal",
            description: "One hundred & 50 nanometals",
            itemId: "NM_150_PACK",
            currencyAmount: 150,
            currencyItemId: NANOMETALS_CURRENCY_ITEM_ID,
            purchaseType: new PurchaseWithMarket(ONEHUNDRED50_PACK_PRODUCT_ID, 9.99)
            );

        //Product definitions for the Market
        public const string NANOMETALS_CURRENCY_ITEM_ID = "currency_nanometals";

        /// <summary>
        /// These product ids identify the packs in the platform market and must match the products
        /// set up there.
        /// </summary>
        public const string FIVE_PACK_PRODUCT_ID = "nanometals_5";
        public const string FIFTEEN_PACK_PRODUCT_ID = "nanometals_15";
        public const string SIXTY_PACK_PRODUCT_ID = "nanometals_60";
        public const string ONEHUNDRED50_PACK_PRODUCT_ID = "nanometals_150";

        public int GetVersion()
        {
            return 0;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[] { NANOMETAL_CURRENCY };
        }

        public VirtualGood[] GetGoods()
        {
            return new VirtualGood[] { };
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            // Each call builds a new array holding the same four static pack objects, ordered from
            // smallest to largest.
            return new VirtualCurrencyPack[] { FIVENM_PACK, FIFTEENNM_PACK, SIXTYNM_PACK, ONEHUNDRED50NM_PACK };
            
        }

        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { };
        }
    }
}
