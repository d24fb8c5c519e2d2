/*
 * Drives the egg-hatching overlay for a decor slot. OnInitialize and OnInfoButtonClick return
 * early unless the slot's state is an egg. OnInitialize shows the slot name, a rarity label, the
 * egg sprite and one cost row per hatch requirement, and it is re-run on barn item updates so the
 * rows follow the inventory. The hatch button forwards a request to the game view. The info button
 * lists up to five fairies of the egg's rarity that the player has enough stars for, drawn from a
 * shuffled list.
 */
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.View
{
    public static class SanctuaryHatchEggOverlayController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SanctuaryHatchEggOverlay overlay, string decorSlotId)
        {
            DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
            if (!(decorSlot.decorSlotState is DecorSlotStateEgg))
            {
                return;
            }

            DecorSlotData decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
            DecorSlotStateEgg slotStateEgg = decorSlot.decorSlotState as DecorSlotStateEgg;
            FairyEggData fairyEggData = FairyEggData.GetById(slotStateEgg.fairyEggId);
            overlay.decorSlotNameText.SetText(decorSlotData.name);

            string rarityText = string.Empty;
            // Any rarity other than these three leaves the label empty.
            switch (fairyEggData.rarity)
            {
                case FairyUnitData.Rarity.Common:
                    rarityText = ScriptLocalization.Rarity.Common;
                    break;
                case FairyUnitData.Rarity.Rare:
                    rarityText = ScriptLocalization.Rarity.Rare;
                    break;
                case FairyUnitData.Rarity.Epic:
                    rarityText = ScriptLocalization.Rarity.Epic;
                    break;
            }
            overlay.rarityText.SetText(rarityText);
            var eggImg = overlay.anchorEgg.AddOrGetChild<SkyAssetSpriteRenderer>();
            eggImg.SetAndUpdateSprite(fairyEggData.spriteAsset);

            // Releasing first keeps a re-run from duplicating cost rows.
            overlay.hatchCostPool.ReleaseAll();
            if (slotStateEgg.req != null)
            {
                foreach (var hatchIngredient in slotStateEgg.req)
                {
                    // Each requirement's count is rounded to an int for display.
                    overlay.hatchCostPool.Get<CraftItemCost>()?.Initialize(game, gameView, hatchIngredient.dropType, hatchIngredient.dropCount.RoundToInt());
                }
            }
        }

        public static void OnHatchButtonClick(CoreGame game, CoreGameView gameView, SanctuaryHatchEggOverlay overlay, string decorSlotId)
        {
            // Send to model
            var viewEventData = EventDataPool.instance.GetViewEventSanctuaryHatchEggRequestedData(decorSlotId);
            gameView.OnViewEventSanctuaryHatchEggRequested(viewEventData);
        }

        public static void OnInfoButtonClick(CoreGame game, CoreGameView gameView, SanctuaryHatchEggOverlay overlay, string decorSlotId)
        {
            DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
            if (!(decorSlot.decorSlotState is DecorSlotStateEgg))
            {
                return;
            }

            DecorSlotData decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
            DecorSlotStateEgg slotStateEgg = decorSlot.decorSlotState as DecorSlotStateEgg;
            string eggId = slotStateEgg.fairyEggId;
            var fairyIds = GetPotentialFairyShards(game, eggId);
            if (fairyIds.Count > 0)
            {
                var anchor = overlay.anchorInfoView.AddOrGetChild<UIWidget>();
                var objPool = anchor.GetComponent<ObjectData>().GetData<UIObjectPool>("Pool");
                // The pool is filled only while empty, so repeated clicks keep the first random
                // picks instead of reshuffling.
                if (objPool.inUseCount <= 0)
                {
                    foreach (var fairyId in fairyIds)
                    {
                        objPool.Get<UnitInfo>().Initialize(game, gameView, fairyId);
                    }
                }
                anchor.Display();
            }
        }

        public static void OnModelEventBarnItemUpdated(CoreGame game, CoreGameView gameView,
            SanctuaryHatchEggOverlay overlay, string decorSlotId, ModelEventBarnItemUpdatedData eventData)
        {
            OnInitialize(game, gameView, overlay, decorSlotId);
        }

        public static void OnModelEventFairyEggHatched(CoreGame game, CoreGameView gameView,
            SanctuaryHatchEggOverlay overlay, string decorSlotId, ModelEventFairyEggHatchedData eventData)
        {
        }

        private static List<string> GetPotentialFairyShards(CoreGame game, string fairyEggId)
        {
            var fairyEggData = FairyEggData.GetById(fairyEggId);
            if (fairyEggData == null)
            {
                return null;
            }
            int usableStars = game.CountPerkValue(SpecType.StarJar).RoundToInt();
            // The fairies of the egg's rarity are shuffled with the game's random source, so the
            // set shown can differ between eggs.
            var shuffledFairyData = ArrayUtil.ShuffleList(FairyUnitData.GetByRarity(fairyEggData.rarity), game.Random, -1);
            var fairyIds = new List<string>();
            foreach (FairyUnitData data in shuffledFairyData)
            {
                // Only fairies the player has enough stars for are kept. For example, with 30
                // stars a fairy needing 40 is skipped.
                if(usableStars >= data.starsReq)
                {
                    fairyIds.Add(data.templateId);
                }
                // adjust to fit 5 fairy icons
                if (fairyIds.Count >= 5)
                {
                    // The loop stops once five ids are collected.
                    break;
                }
            }

            return fairyIds;
        }
    }
}
