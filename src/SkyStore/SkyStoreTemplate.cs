/*
 * Keeps one shared template of every in-app product. The private constructor uses reflection to
 * give each public IapProduct field a product named after it, then fills gemProducts, and records
 * every product in one list. GetTemplate hands out that single instance, and GetIAPProductById
 * searches the list by store id.
 */
using System.Collections.Generic;

namespace Miraren.SkyStore
{
    /// <summary>
    /// The garden store's in-app products, one field a price point. With no store data loaded,
    /// each product's id is its field name (gemProducts: gemProducts0 to gemProducts5).
    /// </summary>
    public partial class SkyStoreTemplate
    {
        /// <summary>
        /// Created by the static initializer, so the reflection in the constructor runs once per
        /// app domain and every caller of GetTemplate shares these objects.
        /// </summary>
        private static readonly SkyStoreTemplate template = new SkyStoreTemplate();

        public IapProduct starterPack, noAds_19, x2Gold, skipForcedAd, skipForcedAdLow;
        public IapProduct dailySmall, dailyMid, dailyLarge, skipItDaily, skipItSmall, skipItMid, skipItLarge;
        public IapProduct battlePassLow, battlePassHigh, milestoneEpic, milestoneLegendary;
        public IapProduct festDaily5, festSpecial10, festSpecial15, petDaily, petSpecial8, petSpecial12;
        public IapProduct mergeA, mergeB, mergeSpecial8, mergeSpecial12, eventOffer4, eventOffer10, eventOffer20;
        public IapProduct greenhouse_4, greenhouse_5, greenhouse_6, greenhouse_7, greenhouse_8, greenhouse_10, greenhouse_15;
        public IapProduct endless2, endless3, endless4, endless6, endless8, endless10, endless12, endless14;
        public IapProduct endless16, endless18, endless20, endless22, endless24, endless26, endless29, endless32, endless35;
        public IapProduct[] gemProducts = new IapProduct[6];

        private readonly List<IapProduct> products = new List<IapProduct>();

        private SkyStoreTemplate()
        {
            // GetFields returns only public fields, so the private list and the static template
            // are never touched. gemProducts has type IapProduct[] and fails the type check, so
            // the loop below fills it instead. Field initializers run before this body, so
            // products already exists when Add is called.
            foreach (var field in typeof(SkyStoreTemplate).GetFields())
            {
                if (field.FieldType == typeof(IapProduct))
                {
                    var product = new IapProduct(field.Name);
                    field.SetValue(this, product);
                    products.Add(product);
                }
            }
            // The array starts as six null slots from its initializer. Each slot is replaced here
            // and appended after the field products, so gem products come last in the list.
            for (int i = 0; i < gemProducts.Length; i++)
            {
                gemProducts[i] = new IapProduct("gemProducts" + i);
                products.Add(gemProducts[i]);
            }
        }

        public static SkyStoreTemplate GetTemplate()
        {
            return template;
        }

        /// <summary>
        /// The product with this id in any store, or null.
        /// </summary>
        public IapProduct GetIAPProductById(string productId)
        {
            // A product matches when any one of its iOS, Android or iOS China ids equals
            // productId. The first match in list order is returned, and an unknown id gives null.
            return products.Find(product => product.idIos == productId || product.idAndroid == productId || product.idIosChina == productId);
        }
    }
}
