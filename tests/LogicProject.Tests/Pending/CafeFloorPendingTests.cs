using System;
using System.Linq;
using Miraren;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    /// <summary>
    /// Cafe floor job tests whose files wait for the cafe core (the buff framework, loot grants, resources):
    /// move each into CafeFloorTests once its files are built.
    /// </summary>
    public class CafeFloorPendingTests
    {
        static CoreGameScene StartCafe()
        {
            EngineLoop.Reset();
            return new GameObject("CoreGameScene").AddComponent<CoreGameScene>();
        }

        [Fact]
        public void TC_04_CookSecondsPickTheDishCategory()
        {
            Assert.Equal(CafeRecipePickerAI.CookSecCategory.Slow, CafeRecipePickerAI.GetCategoryByCookSec(36));
            Assert.Equal(CafeRecipePickerAI.CookSecCategory.Average, CafeRecipePickerAI.GetCategoryByCookSec(20));
            Assert.Equal(CafeRecipePickerAI.CookSecCategory.Fast, CafeRecipePickerAI.GetCategoryByCookSec(19));
        }

        [Fact]
        public void TC_04_LockedGuestGetsItsFavouriteDish()
        {
            CoreGameScene scene = StartCafe();
            var guest = (GuestUnitData)UnitData.GetUnitById("Lion01GuestUnitData");
            guest.unlockRequirements = new[] { new LootData.Chest(SpecType.RecipeID, 1, "StewRecipeData") };
            Assert.Equal("StewRecipeData", new CafeRecipePickerAI().PickRecipe(scene.ai.context, guest.templateId));
        }

        [Fact]
        public void TC_13_CraftSpeedUpCostsOneGemPerStartedFiftySeconds()
        {
            CoreGameScene scene = StartCafe();
            var sanctuary = scene.ai.GetSubController<SanctuaryAISubController>();
            string maker = CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId;
            CraftSlot slot = sanctuary.GetCandyMakerCraftSlots()[0];
            slot.SetCraftItemId("LollipopCandyItemData");
            slot.SetCraftState(1);
            slot.SetCraftEndAt(ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + 125);
            Assert.Equal(3, sanctuary.GetInstantCraftGemCost(maker, 0));
        }

        [Fact]
        public void TC_14_RefillTimeAddsTheIngredientsTimes()
        {
            StartCafe();
            ItemData.Add(new GrowItemData("TestSeedGrowItemData", new LootData.Chest(SpecType.Acorn, 1), 0, 30, new LootData.Chest(SpecType.Acorn, 1)));
            ItemData.Add(new CandyItemData("TestCandyItemData", new LootData.Chest(SpecType.Acorn, 1), 0, 60, new[] { new LootData.Chest(SpecType.GrowItem, 2, "TestSeedGrowItemData") }));
            Assert.Equal(120, SanctuaryAISubControllerExtension.GetRefillCostSec("TestCandyItemData"));
        }

        [Fact]
        public void TC_14_NothingMissingChargesNothing()
        {
            CoreGameScene scene = StartCafe();
            scene.game.ModifyBarnItemCount("CloverGrowItemData", 2);
            var cost = ((CraftItemData)ItemData.GetItemById("LollipopCandyItemData")).cost;
            MissingItemResult result = SanctuaryAISubControllerExtension.GetMissingIngredientsAndRefillCost(scene.game, cost, CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId);
            Assert.Empty(result.missingItems);
            Assert.Equal(0, result.refillCost.dropCount.RoundToInt());
        }

        [Fact]
        public void TC_15_SellingMoreThanHeldIsRejected()
        {
            CoreGameScene scene = StartCafe();
            scene.game.ModifyBarnItemCount("CloverGrowItemData", 2);
            var sanctuary = scene.ai.GetSubController<SanctuaryAISubController>();
            Assert.Throws<UnityException>(() => sanctuary.SellBarnItem("CloverGrowItemData", 3));
            Assert.Equal(2, scene.game.GetBarnItemCount("CloverGrowItemData"));
        }

        [Fact]
        public void TC_16_EggRarityQueueIsFourBundlesWithOneRareEachAndOneEpic()
        {
            CoreGameScene scene = StartCafe();
            string queue = scene.ai.GetSubController<SanctuaryEggAISubController>().GenerateNewLootString();
            Assert.Equal(18, queue.Count(c => c == 'C'));
            Assert.Equal(4, queue.Count(c => c == 'R'));
            Assert.Equal(1, queue.Count(c => c == 'E'));
        }
    }
}
