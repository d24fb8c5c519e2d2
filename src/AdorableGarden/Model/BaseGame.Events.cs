using System;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.Analytics;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The live events' model events and the merge board and pet event calls the game forwards to
    /// their sub-controllers.
    /// </summary>
    public partial class BaseGame
    {
        /// <summary>
        /// The loot boxes the player holds; both the garden and the house hand them out (race rewards).
        /// </summary>
        public LootboxManager lootboxManager = new LootboxManager();

        public Action<ModelEventFestBearDropCurrencyData> ModelEventFestBearDropCurrency;

        public string GetPlayerId() => BaseGameExt.GetPlayerId(this);

        public bool IsPetsUnlocked() => PetEventGardenAISubControllerExt.IsPetsUnlocked(this);

        public bool IsMergeUnlocked() => MergeHouseAISubControllerExt.IsMergeUnlocked(this);

        public void MergeBoardDeleteItem(int x, int y, string context = null) => MergeHouseAISubControllerExt.MergeBoardDeleteItem(this, x, y, context);

        public void MergeBoardUseLootItem(int x, int y) => MergeHouseAISubControllerExt.MergeBoardUseLootItem(this, x, y);

        public void MergeBoardConsumeCostToEvolveItem(int x, int y) => MergeHouseAISubControllerExt.MergeBoardConsumeCostToEvolveItem(this, x, y);

        public void MergeBoardSellItem(int x, int y) => MergeHouseAISubControllerExt.MergeBoardSellItem(this, x, y);

        public void MergeBoardExpireBubble(uint bubbleUuid) => MergeHouseAISubControllerExt.MergeBoardExpireBubble(this, bubbleUuid);

        public void QueuePopFirstItemToCreateOnBoard(Vector2 fromScreenPos) => MergeHouseAISubControllerExt.QueuePopFirstItemToCreateOnBoard(this, fromScreenPos);

        /// <summary>
        /// Grants or takes loot through the game it is (every game is a CoreGame, which keeps the
        /// resources), for callers that hold the game as a BaseGame (the merge board).
        /// </summary>
        public void GrantLoot(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null)
        {
            if (this is CoreGame coreGame)
                coreGame.GrantLoot(chest, src, secondaryContext);
            else
                SkyDebug.LogError("[BaseGame].GrantLoot not a CoreGame: " + GetType().Name);
        }

        public void ConsumeCost(LootChest chest, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null)
        {
            if (this is CoreGame coreGame)
                coreGame.ConsumeCost(chest, src, secondaryContext);
            else
                SkyDebug.LogError("[BaseGame].ConsumeCost not a CoreGame: " + GetType().Name);
        }

        public int GetMergeBoardGenItemChargesLeft(MergeGenItem genItem) => MergeHouseAISubControllerExt.GetMergeBoardGenItemChargesLeft(this, genItem);
    }
}
