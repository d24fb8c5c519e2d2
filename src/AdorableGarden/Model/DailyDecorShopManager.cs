using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The decor shop's saved state: the offers of the current window (and which window they are
    /// for), what was bought in it, the prices that differ from the catalog's, the window the
    /// player last opened the shop in, and the pick history the offers are drawn with.
    /// </summary>
    public class DailyDecorShopManager
    {
        public string offersWindowId;
        public List<string> windowOffers = new List<string>();
        public string lastOpenedWindowId;
        public int openerIndex;
        public HashSet<string> purchasedDecorIds = new HashSet<string>();
        public Dictionary<string, LootChest> costOverrides = new Dictionary<string, LootChest>();
        public DailyDecorGenManager genManager;

        public DailyDecorGenManager GetOrCreateGenManager()
        {
            if (genManager == null)
            {
                genManager = new DailyDecorGenManager();
            }
            return genManager;
        }

        /// <summary>
        /// Stores the current window's offers. A new window starts with nothing bought and no
        /// price overrides.
        /// </summary>
        public void SetWindowOffers(List<string> offers)
        {
            string windowId = DailyDecorShopController.GetShopWindowId();
            if (offersWindowId != windowId)
            {
                purchasedDecorIds.Clear();
                costOverrides.Clear();
            }
            offersWindowId = windowId;
            windowOffers = new List<string>(offers);
        }

        public List<string> GetWindowOfferIds()
        {
            return windowOffers;
        }

        public void MarkPurchased(string decorTemplateId)
        {
            purchasedDecorIds.Add(decorTemplateId);
        }

        public bool IsPurchased(string decorTemplateId)
        {
            return purchasedDecorIds.Contains(decorTemplateId);
        }

        public void SetCostOverride(string decorTemplateId, LootChest cost)
        {
            costOverrides[decorTemplateId] = cost;
        }

        /// <summary>
        /// The price this window sells the decor for instead of the catalog's, or null.
        /// </summary>
        public LootChest GetCostOverride(string decorTemplateId)
        {
            return decorTemplateId != null && costOverrides.TryGetValue(decorTemplateId, out LootChest cost) ? cost : null;
        }
    }
}
