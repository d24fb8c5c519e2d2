/*
 * Holds the two makers' craft slot arrays and routes every sanctuary request to
 * SanctuaryAISubControllerExtension. Methods that act on a maker pass this controller and the
 * shared context, and address a craft slot by decor slot id plus index. The ingredient, ad-count
 * and claim checks pass only context.game, so they see the game model but not this controller or
 * its arrays.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The sanctuary's candy and chocolate makers (their craft queues) and the barn.
    /// </summary>
    public partial class SanctuaryAISubController : CoreGameAISubController
    {
        /// <summary>
        /// There is one array per maker, and both are public. The Get methods below reach the slots
        /// through the extension with the context rather than returning these fields directly.
        /// </summary>
        public CraftSlot[] candyMakerCraftSlots;
        public CraftSlot[] chocMakerCraftSlots;

        /// <summary>
        /// OnUpdate passes (context, this) while OnUpdateFourFPS passes (this, context). Each order
        /// must match its extension method's parameters.
        /// </summary>
        public override void OnUpdate(float deltaTime) => SanctuaryAISubControllerExtension.OnUpdate(context, this, deltaTime);
        public override void OnUpdateFourFPS() => SanctuaryAISubControllerExtension.OnUpdateFourFPS(this, context);
        public void TutorialClearSlots(DecorSlot decorSlot) => SanctuaryAISubControllerExtension.TutorialClearSlots(this, context, decorSlot);
        public void SellBarnItem(string barnItemId, int count) => SanctuaryAISubControllerExtension.SellBarnItem(this, context, barnItemId, count);
        public void QueueCraftItem(string decorSlotId, int craftSlotIndex, string craftItemId) => SanctuaryAISubControllerExtension.QueueCraftItem(this, context, decorSlotId, craftSlotIndex, craftItemId);
        /// <summary>
        /// fromWorldPos may be null. It and isVerifyBarnFull are forwarded unchanged.
        /// </summary>
        public void ClaimCraftedItem(string decorSlotId, int craftSlotIndex, Vector2? fromWorldPos, bool isVerifyBarnFull) => SanctuaryAISubControllerExtension.ClaimCraftedItem(this, context, decorSlotId, craftSlotIndex, fromWorldPos, isVerifyBarnFull);
        public void UnlockCraftSlot(string decorSlotId, int craftSlotIndex) => SanctuaryAISubControllerExtension.UnlockCraftSlot(this, context, decorSlotId, craftSlotIndex);
        /// <summary>
        /// The gem cost query and InstantGemCraft take the same slot address, so a price can be
        /// shown for a slot and then spent on that same slot.
        /// </summary>
        public int GetInstantCraftGemCost(string decorSlotId, int craftSlotIndex) => SanctuaryAISubControllerExtension.GetInstantCraftGemCost(this, context, decorSlotId, craftSlotIndex);
        public void InstantGemCraft(string decorSlotId, int craftSlotIndex) => SanctuaryAISubControllerExtension.InstantGemCraft(this, context, decorSlotId, craftSlotIndex);
        public bool IsCanWatchAdToSpeedUpCrafting(string decorSlotId, int craftSlotIndex) => SanctuaryAISubControllerExtension.IsCanWatchAdToSpeedUpCrafting(this, context, decorSlotId, craftSlotIndex);
        public void WatchAdSpeedUpCrafting(string decorSlotId, int craftSlotIndex) => SanctuaryAISubControllerExtension.WatchAdSpeedUpCrafting(this, context, decorSlotId, craftSlotIndex);
        public bool IsCanClaimItemCached() => SanctuaryAISubControllerExtension.IsCanClaimItemCached(context.game);
        public bool IsHaveMissingIngredient(LootData.Chest[] costs) => SanctuaryAISubControllerExtension.IsHaveMissingIngredient(context.game, costs);
        /// <summary>
        /// Both ingredient calls take the same costs and decor slot id, so the refill cost reported
        /// by the first comes from the same inputs the second acts on.
        /// </summary>
        public MissingItemResult GetMissingIngredientsAndRefillCost(LootData.Chest[] costs, string decorSlotId) => SanctuaryAISubControllerExtension.GetMissingIngredientsAndRefillCost(context.game, costs, decorSlotId);
        public void FillMissingIngredients(LootData.Chest[] costs, string decorSlotId) => SanctuaryAISubControllerExtension.FillMissingIngredients(context.game, costs, decorSlotId);
        public int GetSanctuaryAdsSpeedUpCount() => SanctuaryAISubControllerExtension.GetSanctuaryAdsSpeedUpCount(context.game);
        public void OnSanctuaryWatchAdToSpeedUp() => SanctuaryAISubControllerExtension.OnSanctuaryWatchAdToSpeedUp(context.game);
        public CraftSlot[] GetCraftSlotsByDecorSlotId(string decorSlotId) => SanctuaryAISubControllerExtension.GetCraftSlotsByDecorSlotId(this, context, decorSlotId);
        public CraftSlot[] GetCandyMakerCraftSlots() => SanctuaryAISubControllerExtension.GetCandyMakerCraftSlots(this, context);
        public CraftSlot[] GetChocMakerCraftSlots() => SanctuaryAISubControllerExtension.GetChocMakerCraftSlots(this, context);
    }
}
