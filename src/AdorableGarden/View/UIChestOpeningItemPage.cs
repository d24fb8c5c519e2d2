using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The page of one reward in the chest opening: it shows the chest and counts the player's
    /// total up from StartCount; the page kinds fill in their own content in OnInitialize.
    /// </summary>
    public class UIChestOpeningItemPage : UIChestOpeningPage
    {
        public SpecType[] SupportedSpecTypes { get; set; }
        public LootChest Chest { get; private set; }
        public IdleNum StartCount { get; private set; }
        public bool IsAnimPlaying { get; set; }

        public void Initialize(BaseGame game, BaseGameView gameView, LootChest chest, IdleNum startCount)
        {
            Chest = chest;
            StartCount = startCount;
            OnInitialize(game, gameView);
        }

        /// <summary>
        /// Fills the page for Chest; a plain page shows only what its prefab holds.
        /// </summary>
        protected virtual void OnInitialize(BaseGame game, BaseGameView gameView)
        {
        }

        public void Unload()
        {
            Chest = null;
            IsAnimPlaying = false;
        }

        public void SetLootStartCount(IdleNum startCount)
        {
            StartCount = startCount;
        }

        public IEnumerator WaitForAnimation()
        {
            while (IsAnimPlaying)
            {
                yield return null;
            }
        }
    }
}
