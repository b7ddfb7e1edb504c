/*
 * Declares the Soomla store catalogue: four lifetime gem packs, each bought with real money
 * through the market under its product id. GetGoods returns them, while the currency,
 * currency-pack, category and non-consumable lists are empty. StoreController passes an instance
 * of this class to SoomlaStore.Initialize.
 */
using Soomla.Store;

namespace Soomla
{
    public class StoreAssets : IStoreAssets
    {
		/// <summary>
		/// Using GEMS_400_ID before its declaration works because a const is fixed at compile time,
		/// not in field initialization order.
		/// </summary>
		public static VirtualGood GEMS_400 = new LifetimeVG(
			"400 Gems",                                                         // name
			"Pack of 400 gems",                                                 // description
			"gems_400",															// item id
			new PurchaseWithMarket(GEMS_400_ID, 0.99));						// the way this virtual good is purchased
        /// <summary>
        /// These id strings must match the item id given in each good and the strings
        /// StoreController checks in its initialization and purchase handlers.
        /// </summary>
        public const string GEMS_400_ID = "gems_400";


        public const string GEMS_1000_ID = "gems_1000";
        public static VirtualGood GEMS_1000 = new LifetimeVG(
            "1000 Gems",                                                         // name
            "Pack of 1000 gems",                                                 // description
            "gems_1000",                                                            // item id
            new PurchaseWithMarket(GEMS_1000_ID, 1.99));                        // the way this virtual good is purchased


        public const string GEMS_3000_ID = "gems_3000";
        public static VirtualGood GEMS_3000 = new LifetimeVG(
            "3000 Gems",                                                         // name
            "Pack of 3000 gems",                                                 // description
            "gems_3000",                                                            // item id
            new PurchaseWithMarket(GEMS_3000_ID, 4.99));                        // the way this virtual good is purchased

        public const string GEMS_5000_ID = "gems_5000";
        public static VirtualGood GEMS_5000 = new LifetimeVG(
            "5000 Gems",                                                         // name
            "Pack of 5000 gems",                                                 // description
            "gems_5000",                                                            // item id
            new PurchaseWithMarket(GEMS_5000_ID, 5.99));                        // the way this virtual good is purchased

        /** IStoreAssets implemented fucntions **/

        public int GetVersion()
        {
            return 15;
        }

        public VirtualCurrency[] GetCurrencies()
        {
            return new VirtualCurrency[]{
			
		};
        }
        public VirtualGood[] GetGoods()
        {
            // These four are the only goods this catalogue declares. They are goods rather than
            // currency packs, so StoreController credits gems to PlayerPrefs instead of a Soomla
            // currency.
            return new VirtualGood[]{
				GEMS_400,
                GEMS_1000,
                GEMS_3000,
                GEMS_5000,
			};
        }

        public VirtualCurrencyPack[] GetCurrencyPacks()
        {
            return new VirtualCurrencyPack[]{
			
		};
        }

        public VirtualCategory[] GetCategories()
        {
            return new VirtualCategory[] { };
        }

        public LifetimeVG[] GetNonConsumableItems()
        {
            return new LifetimeVG[]{
			
		};
        }
    }
}
