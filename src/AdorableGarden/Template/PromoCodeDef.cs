using System.Linq;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A promo code the game knows and what claiming it gives.
    /// </summary>
    public class PromoCodeDef : TemplateBase<PromoCodeDef>
    {
        public string promoCode;
        public LootChest[] rewards = new LootChest[0];

        /// <summary>
        /// The definition of promoCode; null for a code the game does not know.
        /// </summary>
        public static PromoCodeDef GetByPromoCode(string promoCode)
        {
            return All.FirstOrDefault(def => def.promoCode == promoCode);
        }
    }
}
