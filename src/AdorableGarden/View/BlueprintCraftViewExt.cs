/*
 * Fills the blueprint crafting view. It shows the blueprint gear, then builds one recipe row per
 * ingredient, choosing an owned gear for each as a feeder. Each chosen gid is recorded in
 * craftView.FeederGids. The craft button is enabled only when every ingredient has an unequipped
 * feeder. A craft click sends the blueprint instance id with those feeder gids, and the view
 * closes when the matching crafted event comes back.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    // Helper methods for BlueprintCraftView
    public static class BlueprintCraftViewExt
    {
        public static void Initialize(
            GardenGame game,
            GardenGameView gameView,
            BlueprintCraftView craftView,
            string gearTemplateId,
            long gearInstanceId,
            bool isShowButton)
        {
            craftView.gearInfo.Initialize(game, gameView, gearTemplateId);
            InitializeRecipe(game, gameView, craftView);
            craftView.buttonPanel.SetActive(isShowButton);
        }
        
        /// <summary>
        /// Clicking does nothing unless the view holds a real blueprint instance (id above 0). The
        /// request carries the FeederGids gathered by InitializeRecipe.
        /// </summary>
        public static void OnCraftButtonClick(
            GardenGame game,
            GardenGameView gameView,
            BlueprintCraftView craftView)
        {
            if (craftView.GearInstanceId <= 0)
                return;
            
            gameView.ViewEventBlueprintCraftRequested?.Invoke(EventDataPool
                .instance.GetViewEventBlueprintCraftRequestedData(craftView.GearInstanceId, craftView.FeederGids));
        }
        
        public static void OnModelEventBlueprintCrafted(
            GardenGame game,
            GardenGameView gameView,
            BlueprintCraftView craftView,
            ModelEventBlueprintCraftedData eventData)
        {
            // Crafted events for other blueprints are ignored; only the shown blueprint closes the
            // view.
            if (eventData.blueprintGid == craftView.GearInstanceId)
            {
                craftView.RequestClose();
            }
        }
        
        ///////////////////////////////////////////////
        // Private

        private static void InitializeRecipe(
            GardenGame game,
            GardenGameView gameView,
            BlueprintCraftView craftView)
        {
            // canCraft starts true, and each ingredient without a collected feeder clears it. An
            // empty recipe therefore leaves the button enabled.
            bool canCraft = true;
            
            // FeederGids is cleared first and grows as ingredients are handled, so a gear picked
            // for one ingredient is excluded from later ones. A recipe listing the same template
            // twice therefore needs two different gears.
            craftView.FeederGids.Clear();
            string[] recipe = GearTemplate.GetById(craftView.GearTemplateId).recipe;
            string COLLECTED = "Collected";
            string CANVASGROUP = "CanvasGroup";
            string EQUIPPED = "Equipped";

            foreach (string ingredientTemplateId in recipe)
            {
                var gears= game.gearManager.GetGearsByTemplateId(ingredientTemplateId);

                // Picking works like this: the first unpicked gear becomes the candidate. An
                // unequipped gear replaces an equipped candidate. Between two unequipped gears the
                // lower xp value wins, and between two equipped gears the lower lvl wins. An
                // equipped gear never replaces an unequipped candidate. Example: A is equipped at
                // lvl 3, B is unequipped with value 50, and C is unequipped with value 20. A is
                // taken first, B replaces it, then C replaces B.
                Gear featuredGear = null;
                if (gears != null && gears.Count > 0)
                {
                    foreach (long gid in gears)
                    {
                        if (craftView.FeederGids.Contains(gid) == false)
                        {
                            Gear gear = game.gearManager.GetGear(gid);
                            if(featuredGear == null)
                            {
                                featuredGear = gear;
                                continue;
                            }

                            if (game.IsGearEquipped(gid) == false)
                            {
                                if (game.IsGearEquipped(featuredGear.gid))
                                {
                                    featuredGear = gear;
                                    continue;
                                }

                                GearTemplate template = GearTemplate.GetById(ingredientTemplateId);
                                // Each gear is scored by the template's xp value computed from lvl
                                // and xp, so gears at different levels compare on one scale.
                                IdleNum gearXp = template.GetGearXpValue(gear.lvl, gear.xp);
                                IdleNum featuredXp = template.GetGearXpValue(featuredGear.lvl, featuredGear.xp);

                                if (gearXp < featuredXp)
                                {
                                    featuredGear = gear;
                                    continue;
                                }
                            }
                            else
                            {
                                if (game.IsGearEquipped(featuredGear.gid))
                                {
                                    if (gear.lvl < featuredGear.lvl)
                                    {
                                        featuredGear = gear;
                                    }
                                }
                            }

                        }
                    }
                }
                
                // One pooled row is taken per ingredient, in recipe order.
                ObjectData ingredientInfoObjectData = craftView.recipeViewPool.Get<ObjectData>();
                GameObject checkObject = ingredientInfoObjectData.GetData(COLLECTED);
                CanvasGroup canvasGroup = ingredientInfoObjectData.GetData<CanvasGroup>(CANVASGROUP);
                GameObject equippedObject = ingredientInfoObjectData.GetData(EQUIPPED);

                bool isCollected = false;
                if (featuredGear != null)
                {
                    // An equipped feeder is still recorded in FeederGids, but it shows the
                    // equipped marker and does not count as collected.
                    craftView.FeederGids.Add(featuredGear.gid);
                    if (game.IsGearEquipped(featuredGear.gid) == false)
                    {
                        equippedObject.SetActive(false);
                        isCollected = true;
                    }
                    else
                    {
                        // occupied by an avatar
                        equippedObject.SetActive(true);
                    }
                    
                    // The row shows the chosen gear instance; otherwise it falls back to the
                    // ingredient's template as a placeholder.
                    ingredientInfoObjectData.GetComponent<UIGearInfo>().Initialize(game, gameView, featuredGear.gid);
                }
                else
                {
                    equippedObject.SetActive(false);
                    ingredientInfoObjectData.GetComponent<UIGearInfo>().Initialize(game, gameView, ingredientTemplateId);
                }

                // Collected rows get the check mark and are dimmed to alpha 0.3. Missing or
                // equipped ingredients stay at full opacity without a check.
                if (isCollected)
                {
                    checkObject.SetActive(true);
                    canvasGroup.alpha = 0.3f;
                }
                else
                {
                    checkObject.SetActive(false);
                    canvasGroup.alpha = 1.0f;
                }

                if (isCollected == false)
                {
                    canCraft = false;
                }
            }
            
            
            // The button is Normal only if every recipe row was collected, and Disabled otherwise.
            craftView.craftButton.buttonState = (canCraft) ? ButtonState.Normal : ButtonState.Disabled;
        }
    }
}
