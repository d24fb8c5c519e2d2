/*
 * Runs a unit through a timed harvest of one crop, then turns the crop's value into gold the unit
 * carries, and may add a tip to that crop floor's item box. On the first OnUpdate, while the unit
 * is not yet harvesting, the action sums instant-harvest chances from race, gear and outfit perks;
 * a successful roll sets the timer to zero. Later calls count the timer down by deltaTime. When
 * the timer runs out, the action completes, scales the harvest value by a chain of multipliers,
 * rounds it and stores it in a carry-crop state before HandleAllTips runs. Tip sources are tried
 * one after another and stop at the first that drops, so a harvest adds at most one tip.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Miraren.AdorableGarden.AI{
    // Harvest a Crop.
    public class AIActionHarvesting : AIAction{

        /// <summary>
        /// Used to look up the harvest value and the crop-specific outfit perk, to find the floor
        /// and floor view for tips, and stored in the carry state.
        /// </summary>
        public string cropTemplateId;
        /// <summary>
        /// Full duration in seconds, copied into each new UnitStateHarvesting; the countdown works
        /// on that copy, so this field is never decremented.
        /// </summary>
        public float harvestSec;

        public AIActionHarvesting(string cropTemplateId, float harvestSec, long instanceId) : base(instanceId){
            this.cropTemplateId = cropTemplateId;
            this.harvestSec = harvestSec;
        }

        public override void OnUpdate(LogicContext context, float deltaTime, Unit unit){
            var gContext = (GardenLogicContext) context;
            // The state type is what tells the first call apart from later ones; once the unit is
            // harvesting, the remaining time lives in the state.
            if(!(unit.unitState is UnitStateHarvesting)){
                var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
                
                // NOTE: it is important to add this up from all sources separately, because the rng uses chance, not adding +1 first will be incorrect.
                var instantHarvestChance = IdleNum.zero;
                instantHarvestChance += gContext.Game.GetRaceInstantHarvestChance(unitTemplate);

                if(unitTemplate is AvatarUnitTemplate){
                    var avatarIndex = UnitUtil.GetAvatarIndexFromTemplateId(unitTemplate.templateId);
                    // Subtracting one turns a perk value into its bonus above a base of one, so a
                    // value of 1.05 adds 0.05 to the chance.
                    var gearPerkValue = GearUtil.GetGearPerkValueByAvatar(gContext.Game, SpecType.ZenInstantHarvestChance, null, avatarIndex) - IdleNum.one;
                    // Avatars also get the outfit perk of the Worker staff category on top of
                    // their own gear perk.
                    var outfitPerkValue = GearUtil.GetGearPerkValue(gContext.Game, SpecType.OutfitInstantHarvestChance, StaffCategory.Worker.ToString()) - IdleNum.one;
                    instantHarvestChance += gearPerkValue + outfitPerkValue;
                } else if(unitTemplate is StaffUnitTemplate){
                    // Staff units add both their own category's outfit perk and the Worker one;
                    // for a Worker staff unit the same perk is read and added twice.
                    var gearMul = GearUtil.GetGearPerkValue(gContext.Game, SpecType.OutfitInstantHarvestChance, ((StaffUnitTemplate)unitTemplate).category.ToString()) - IdleNum.one;
                    var altPerk = GearUtil.GetGearPerkValue(gContext.Game, SpecType.OutfitInstantHarvestChance, StaffCategory.Worker.ToString()) - IdleNum.one;
                    instantHarvestChance += gearMul + altPerk;
                }

                var newHarvestSec = harvestSec;
                // A chance of zero or less skips the roll entirely; with a chance of 0.25, only
                // rolls up to 0.25 make the harvest instant.
                if(instantHarvestChance > IdleNum.zero && gContext.Game.rng.Range(0f, 1f) <= (float) instantHarvestChance){
                    // A zero duration makes the next update's countdown reach the end at once, so
                    // the harvest finishes one tick later.
                    newHarvestSec = 0;

                    var unitView = context.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId);
                    DebugUtil.AddFloatingText("Instant", 2f, unitView.GetPositionInWorldSpace(), 0.25f);
                }

                // Set state to harvesting...
                unit.SetUnitState(new UnitStateHarvesting(newHarvestSec));
            } else {
                // This cast cannot fail, because this branch only runs when the state check above
                // found a UnitStateHarvesting.
                var state = (UnitStateHarvesting) unit.unitState;
                state.harvestSec -= deltaTime;

                // check to end...
                if(state.harvestSec <= 0){
                    // The value is clamped so that an overshoot from a large deltaTime never
                    // leaves a negative remaining time.
                    state.harvestSec = 0;

                    // Completion is set before the reward is computed, and no step after it
                    // returns early, so the reward and tip steps always run once the timer ends.
                    this.isCompleted = true;

                    // Harvest the crop...
                    var harvestValue = gContext.Game.GetCropHarvestValue(cropTemplateId);

                    // perk...
                    var heartLvlPerk1 = gContext.Game.GetHeartLvlPerkValue(SpecType.HeartInvestorHarvestBoost);
                    // The multipliers chain together; a base of 100 with a heart perk of 1.5, a
                    // unit multiplier of 2 and an outfit bonus of 0.1 gives 100 × 1.5 × 2 × 1.1 =
                    // 330.
                    harvestValue *= heartLvlPerk1;

                    // unit in work action stats
                    float unitProfitMul = UnitUtil.GetUnitProfitMul(unit);
                    harvestValue *= unitProfitMul;

                    // outfit
                    var outfitProfit = gContext.Game.GetOutfitStats(SpecType.OutfitProfitMul, null);
                    // This outfit stat, like the neighbor, battle pass and crop-specific bonuses
                    // below, is treated as a bonus and added to one before multiplying.
                    harvestValue *= IdleNum.one + outfitProfit;

                    // neighbor outfit bonus
                    harvestValue *= IdleNum.one + GearUtil.GetNeighborOutfitCoinAdditiveMul(gContext.Game);
                    // battle pass guest bonus
                    harvestValue *= IdleNum.one + GearUtil.GetBattlePassGuestGlobalProfitAdditiveMul(gContext.Game);

                    // outfit specific
                    var outfitProfitSpecific = gContext.Game.GetOutfitStats(SpecType.OutfitProfitSpecificMul, cropTemplateId);
                    harvestValue *= IdleNum.one + outfitProfitSpecific;

                    // gear...
                    var gear1 = GearUtil.GetGearPerkValueByAvatar(gContext.Game, SpecType.ZenProfitMul, null, 0) - IdleNum.one;
                    var gear2 = GearUtil.GetGearPerkValueByAvatar(gContext.Game, SpecType.ZenProfitMul, null, 1) - IdleNum.one;
                    var gear3 = GearUtil.GetGearPerkValueByAvatar(gContext.Game, SpecType.ZenProfitMul, null, 2) - IdleNum.one;
                    var gear4 = GearUtil.GetGearPerkValueByAvatar(gContext.Game, SpecType.ZenProfitMul, null, 3) - IdleNum.one;

                    // The gear bonuses are summed, not multiplied: perk values 1.1, 1.2, 1 and 1
                    // give 1 + 0.1 + 0.2 = 1.3, not 1.32.
                    harvestValue *= IdleNum.one + gear1 + gear2 + gear3 + gear4;

                    // Rounding happens before the value is used, so both the carried gold and
                    // every tip amount start from the rounded figure.
                    harvestValue = IdleNumUtil.RoundBelow1K(harvestValue);

                    // The carry state replaces the harvesting state, so later updates no longer
                    // take the countdown branch.
                    unit.SetUnitState(new UnitStateCarryCrop(cropTemplateId, LootChest.ChestGold(harvestValue)));

                    HandleAllTips(gContext, unit, harvestValue);
                }
            }
        }

        /// <summary>
        /// Tips are tried in this order: gear perfect, staff perfect, race perfect, gear good,
        /// outfit good, staff better, staff plain, then the general heart-level tip. Each attempt
        /// rolls on its own, so earlier sources get the first chance to drop.
        /// </summary>
        private void HandleAllTips(GardenLogicContext gContext, Unit unit, IdleNum harvestValue){
            var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);

            // outfit perfect chance tip...
            var didDrop = HandleGearTip(gContext, unit, harvestValue, 2);
            if(!didDrop){
                didDrop = HandleStaffTipsByType(gContext, unit, harvestValue, SpecType.UnitPerfectTipChance);
            }

            // race perfect chance tip...
            if(!didDrop){
                didDrop = HandleRaceTip(gContext, unit, harvestValue, 2);
            }

            // outfit good chance tip...
            if(!didDrop){
                didDrop = HandleGearTip(gContext, unit, harvestValue, 1);
            }

            // outfit good chance tip...
            if(!didDrop){
                didDrop = HandleOutfitTip(gContext, unit, harvestValue);
            }

            if(!didDrop){
                didDrop = HandleStaffTipsByType(gContext, unit, harvestValue, SpecType.UnitBetterTipChance);
            }

            // Unit Tips specific to staff...
            if(!didDrop){
                didDrop = HandleStaffTipsByType(gContext, unit, harvestValue, SpecType.UnitTipChance);
            }

            // Unit Tips...
            if(!didDrop){
                var heartLvlPerkDropTipBoost = gContext.Game.GetHeartLvlPerkValue(SpecType.HeartInvestorTipBoost);
                // The heart perk value is used directly as the chance here, with a multiplier of
                // one and no floating text.
                didDrop = HandleTip(gContext, unit, harvestValue, IdleNum.one, (float) heartLvlPerkDropTipBoost);
            }
        }

        /// <summary>
        /// Rolls against tipChance. On success it computes the tip as harvest × tier multiplier ×
        /// heart bonus perk × max-tip stat, rounded; for example 200 × 3 × 1 × 1 = 600. It adds
        /// that amount to the crop floor's item box and returns true.
        /// </summary>
        private bool HandleTip(GardenLogicContext gContext, Unit unit, IdleNum harvestValue, IdleNum tipTypeMul, float tipChance, string dropText = null){
            // Chance can be > 1f, pass means success!
            if(gContext.Game.rng.Range(0f, 1f) > tipChance){
                return false;
            }

            // Tip occurred!
            var maxTipStats = gContext.Game.idleStatsManager.GetOrAdd(IdleStatsType.TipAmountMax);
            var heartDiamondBoosterPerkValue = gContext.Game.GetHeartLvlPerkValue(SpecType.HeartInvestorTipBiggerBoost);
            var dropValue = IdleNumUtil.RoundBelow1K(harvestValue * tipTypeMul * heartDiamondBoosterPerkValue * maxTipStats.GetValue());

            // The floor is found by crop template id, and its definition is cast to CropFloorDef
            // to get the item box id.
            var floor = gContext.Game.floorManager.GetFloor(cropTemplateId);
            var cropFloorDef = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId).GetFloorDefById(floor.floorId) as CropFloorDef;
            var itemBox = floor.itemBoxManager.GetOrAddItemBox(cropFloorDef.GetItemBoxId());

            var viewPosition = gContext.View.GetSubView<GardenSubView>().GardenView.GetFloorView(cropTemplateId).GetPlacementPoint(CropFloorDef.GetCropTipSourcePlacementId()).GetPositionInWorldSpace();
            // The item count grows by one up to 10, while the value keeps adding up: a box with 10
            // items worth 500 that gets a tip of 60 ends with 10 items worth 560.
            var numItems = Mathf.Min(itemBox.numItems + 1, 10);

            gContext.Game.UpdateItemBox(cropTemplateId, cropFloorDef.GetItemBoxId(), numItems, itemBox.totalItemValue + dropValue, viewPosition);

            // Only tier tips pass text, so the plain tip shows no floating label.
            if(!string.IsNullOrEmpty(dropText)){
                var unitView = gContext.view.GetSubView<UnitsSubView>().GetUnitView(unit.instanceId);
                DebugUtil.AddFloatingText(dropText, 2f, unitView.GetPositionInWorldSpace() + new Vector2(-0.2f, 0f), 0.25f);
            }

            return true;
        }

        /// <summary>
        /// A race chance is only gathered for tier 2; any other tier leaves the chance at zero and
        /// returns false before rolling.
        /// </summary>
        private bool HandleRaceTip(GardenLogicContext gContext, Unit unit, IdleNum harvestValue, int tipTier){
            var specificTipChance = IdleNum.zero;

            var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
            if(tipTier == 2){
                // Perfect Diamond...
                specificTipChance += gContext.Game.GetRacePerfectTipChance(unitTemplate);
            }

            // Chance can be > 1f, pass means success!
            if((double) specificTipChance <= 0){
                return false;
            }

            // Tip occurred...
            var tipTypeMul = IdleNum.one;
            string dropText = null;
            if(tipTier == 1){
                // Tier 1 pays 3× the harvest with "Good" text, and tier 2 pays 10× with "Perfect";
                // the gear and staff tip methods use the same mapping.
                tipTypeMul = new IdleNum(3); 
                dropText = new StringParamLoc("Word/Good");
            } else if(tipTier == 2){
                tipTypeMul = new IdleNum(10); 
                dropText = new StringParamLoc("Word/Perfect");
            }

            return HandleTip(gContext, unit, harvestValue, tipTypeMul, (float) specificTipChance, dropText);
        }

        /// <summary>
        /// Avatars combine the gear perk for their own avatar index with the Worker outfit perk.
        /// Staff units combine the Worker outfit perk with their own category's. Any other unit
        /// type, or a tier other than 1 or 2, throws.
        /// </summary>
        private bool HandleGearTip(GardenLogicContext gContext, Unit unit, IdleNum harvestValue, int tipTier){
            var specificTipChance = IdleNum.zero;

            var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
            if(unitTemplate is AvatarUnitTemplate){
                SpecType gearPerfectType = SpecType.None;
                SpecType gearGoodType = SpecType.None;
                if(tipTier == 1){
                    // Tier 1 selects the good-tip specs for both variables; tier 2 selects the
                    // perfect-tip specs.
                    gearPerfectType = SpecType.ZenGoodTipChance;
                    gearGoodType = SpecType.OutfitGoodTipChance;
                } else if(tipTier == 2){
                    gearPerfectType = SpecType.ZenPerfectTipChance;
                    gearGoodType = SpecType.OutfitPerfectTipChance;
                } else{
                    throw new UnityException("[AIActionHarvesting].HandleGearTip unsupported tipTier: " + tipTier);
                }
                var avatarIndex = UnitUtil.GetAvatarIndexFromTemplateId(unitTemplate.templateId);
                var gearPerfectPerkValue = GearUtil.GetGearPerkValueByAvatar(gContext.Game, gearPerfectType, null, avatarIndex) - IdleNum.one;

                var outfitPerfectPerkValue = GearUtil.GetGearPerkValue(gContext.Game, gearGoodType, StaffCategory.Worker.ToString()) - IdleNum.one;

                specificTipChance += gearPerfectPerkValue + outfitPerfectPerkValue;
            } else if(unitTemplate is StaffUnitTemplate){
                // Staff...
                SpecType gearGoodType = SpecType.None;
                if(tipTier == 1){
                    gearGoodType = SpecType.OutfitGoodTipChance;
                } else if(tipTier == 2){
                    gearGoodType = SpecType.OutfitPerfectTipChance;
                } else{
                    throw new UnityException("[AIActionHarvesting].HandleGearTip unsupported tipTier: " + tipTier);
                }                
                var gearPerfectPerkValue = GearUtil.GetGearPerkValue(gContext.Game, gearGoodType, StaffCategory.Worker.ToString()) - IdleNum.one;
                var outfitPerfectPerkValue = GearUtil.GetGearPerkValue(gContext.Game, gearGoodType, ((StaffUnitTemplate) unitTemplate).category.ToString()) - IdleNum.one;

                specificTipChance += gearPerfectPerkValue + outfitPerfectPerkValue;
            } else{
                throw new UnityException("[AIActionHarvesting].HandleGearTip Unsupported unit type: " + unitTemplate.GetType());
            }

            // Chance can be > 1f, pass means success!
            if((double) specificTipChance <= 0){
                return false;
            }

            // Tip occurred...
            var tipTypeMul = IdleNum.one;
            string dropText = null;
            if(tipTier == 1){
                tipTypeMul = new IdleNum(3); 
                dropText = new StringParamLoc("Word/Good");
            } else if(tipTier == 2){
                tipTypeMul = new IdleNum(10); 
                dropText = new StringParamLoc("Word/Perfect");
            }

            return HandleTip(gContext, unit, harvestValue, tipTypeMul, (float) specificTipChance, dropText);
        }

        /// <summary>
        /// Avatars read the avatar good-tip outfit stat at the player's current Zen level, and
        /// staff read the outfit stat keyed by their own template id. A drop always pays the good
        /// tier: 3× with "Good" text.
        /// </summary>
        private bool HandleOutfitTip(GardenLogicContext gContext, Unit unit, IdleNum harvestValue){
            var specificTipChance = IdleNum.zero;

            var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
            if(unitTemplate is AvatarUnitTemplate){
                var level = gContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.ZenLevel);
                specificTipChance += gContext.Game.GetOutfitStats(SpecType.OutfitAvatarGoodTipChance, null, level);
            } else if(unitTemplate is StaffUnitTemplate){
                var outfitGoodPerkValue = gContext.Game.GetOutfitStats(SpecType.OutfitGoodTipChanceSpecific, unitTemplate.templateId);
                specificTipChance += outfitGoodPerkValue;
            } else{
                throw new UnityException("[AIActionHarvesting].HandleGearTip Unsupported unit type: " + unitTemplate.GetType());
            }

            // Chance can be > 1f, pass means success!
            if((double) specificTipChance <= 0){
                return false;
            }

            // Tip occurred...
            var tipTypeMul = new IdleNum(3); 
            var dropText = new StringParamLoc("Word/Good");

            return HandleTip(gContext, unit, harvestValue, tipTypeMul, (float) specificTipChance, dropText);
        }
       /// <summary>
       /// Maps the spec type to a multiplier and text: the plain tip is 1× with no text, better is
       /// 3×, perfect is 10×, and any other type throws.
       /// </summary>
       private bool HandleStaffTipsByType(GardenLogicContext gContext, Unit unit, IdleNum harvestValue, SpecType tipType){
            var tipTypeMul = IdleNum.one;
            string dropText = null;
            if(tipType == SpecType.UnitTipChance){
                tipTypeMul = IdleNum.one;
            } else if(tipType == SpecType.UnitBetterTipChance){
                tipTypeMul = new IdleNum(3); 
                dropText = new StringParamLoc("Word/Good");
            } else if(tipType == SpecType.UnitPerfectTipChance){
                tipTypeMul = new IdleNum(10); 
                dropText = new StringParamLoc("Word/Perfect");
            } else{
                throw new UnityException("[AIActionHarvesting].HandleTipsByType unsupported type: " + tipType);
            }
            
            // There is no zero check here, so this chance goes straight into HandleTip's roll.
            var specificTipChance = UnitUtil.GetUnitBonusTipChance(unit, tipType);

            return HandleTip(gContext, unit, harvestValue, tipTypeMul, specificTipChance, dropText: dropText);
        }
    }
}
