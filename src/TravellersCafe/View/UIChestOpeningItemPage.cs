/*
 * A chest-opening page for one reward. It stores the chest and the count to show from, and says
 * which spec types it can show.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The page of one reward: it shows the chest and counts the player's total up from startCount.
    /// </summary>
    public class UIChestOpeningItemPage : UIChestOpeningPage
    {
        public List<SpecType> SupportedSpecTypes { get; set; }
        public LootData.Chest Chest { get; private set; }
        public long StartCount { get; private set; }

        public bool IsSpecTypeSupported(SpecType specType)
        {
            // A page with no list supports nothing.
            return SupportedSpecTypes != null && SupportedSpecTypes.Contains(specType);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest, long startCount)
        {
            Chest = chest;
            StartCount = startCount;
            // Every Initialize fires the page animator's Display trigger.
            anim.SetTrigger("Display");
        }

        public void SetLootStartCount(long startCount)
        {
            StartCount = startCount;
        }

        public void Unload()
        {
            // Only the chest is cleared; StartCount keeps its last value.
            Chest = null;
        }
    }
}
