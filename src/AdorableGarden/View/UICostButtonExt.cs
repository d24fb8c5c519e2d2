/*
 * Fills and updates a cost button that shows one of three panels: an owned alternative cost, an ad
 * cost, or a regular or store-purchase cost, with the free word when there is no cost. Initialize
 * picks the panel, sets the texts and colour, and updates the alert badge. Refresh redoes only the
 * colour and the alert when the panel cannot change, and otherwise reruns Initialize. GetCostText
 * repeats Initialize's panel choice to return the text in use, and the click handler refuses store
 * purchases whose pricing is not loaded.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using UnityEngine;
using UnityEngine.UI;
using Object = System.Object;

namespace Miraren.AdorableGarden.View
{
    public static class UICostButtonExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UICostButton costButton, LootChest cost, LootChest altCost)
        {
            // The button is reset to Normal on every call, and nothing here disables it.
            if (costButton.button != null)
            {
                costButton.button.buttonState = ButtonState.Normal;
            }

            var altCostRes = altCost;
            // An ad cost with no given alternative falls back to skip-ad tickets with the ad's
            // count and level; GetCostText derives the same fallback.
            if (cost != null 
                && cost.specType == SpecType.AdTimer 
                && altCostRes == null
               )
            {
                // For example, an ad cost with dropCount 3 and dropLvl 2 becomes a ticket chest of
                // 3 carrying dropLvl 2.
                altCostRes = LootChest.ChestSkipAdTix((int)cost.dropCount);
                altCostRes.dropLvl = cost.dropLvl;
            }

            LootChest ownAltCost = null;
            if (altCostRes != null)
            {
                // The alternative is used only if the player owns some. The copy keeps its spec
                // but takes the owned amount as dropCount, so owning 5 tickets shows 5 in the alt
                // cost info.
                var ownCount = game.GetPlayerOwnCount(altCostRes);
                if (ownCount > IdleNum.zero)
                {
                    ownAltCost = new LootChest(altCostRes);
                    ownAltCost.dropCount = ownCount;
                }
            }

            if (ownAltCost != null)
            {
                costButton.adsCostPanel.SetActive(false);
                costButton.nonAdsCostPanel.SetActive(false);

                // The regular cost info is unloaded because that panel is hidden while an owned
                // alternative is shown.
                costButton.costInfo.Unload();

                if (costButton.altCostPanel != null)
                    costButton.altCostPanel.SetActive(true);
                costButton.altCostInfo?.Initialize(game, gameView, ownAltCost);
                // With the example above the text is "2/3", built from dropLvl and the
                // alternative's required count rather than the owned count. A zero count or a
                // negative level shows the use-token label instead.
                if (altCostRes != null && altCostRes.dropCount > IdleNum.zero && altCostRes.dropLvl >= 0)
                {
                    var target = altCostRes.dropLvl;
                    costButton.altCostText?.SetText(new StringParamLoc("{0}/{1}",
                        target, altCostRes.dropCount.ToString()), true);
                }
                else
                {
                    costButton.altCostText?.SetText(I2.Loc.ScriptLocalization.Store.UseToken, true);
                }
            }
            else if (cost != null)
            {
                if (costButton.altCostPanel != null)
                    costButton.altCostPanel.SetActive(false);
                // Ad costs use their own panel and info, and the cost text and its colour are left
                // as they are.
                if (cost.specType == SpecType.AdTimer)
                {
                    costButton.adsCostPanel.SetActive(true);
                    costButton.nonAdsCostPanel.SetActive(false);
                    costButton.adsInfo.Initialize(game, gameView, cost);
                }
                else
                {
                    costButton.adsCostPanel.SetActive(false);
                    costButton.nonAdsCostPanel.SetActive(true);

                    costButton.costInfo.Initialize(game, gameView, cost);

                    // Store purchases show the store's formatted price once pricing is known, and
                    // the unavailable word otherwise. The colour is set only when a price exists.
                    if (cost.specType == SpecType.IAP)
                    {
                        var skyStoreSubManager = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
                        var productId = LootChestExt.GetIAPProductId(cost);
                        var product = skyStoreSubManager.GetProductPricing(productId);
                        if (product == null)
                        {
                            costButton.costText.SetText(I2.Loc.ScriptLocalization.Word.Unavailable, true);
                        }
                        else
                        {
                            costButton.costText.SetText(product.formattedPrice, true);
                            costButton.costText.SetColor(costButton.enoughTextColor);
                        }   
                    }
                    else
                    {
                        // With the fly-up receiver the cost is passed to that component, and
                        // UpdateTextColor is not called on this path.
                        if (costButton.addPriceFlyUpReciever)
                        {
                            var flyUpReciever = costButton.costText.GetOrAddComponent<StoreItemPriceFlyUpReciever>();
                            flyUpReciever.Initialize(game, gameView, cost);
                        }
                        else
                        {
                            var infoChestCount = costButton.costText.GetComponent<UIChestInfoCount>();
                            // The count component fills the text only when its countText is this
                            // same text object; otherwise the raw count is written.
                            if (infoChestCount != null && ReferenceEquals(infoChestCount.countText, costButton.costText))
                            {
                                // done by the component
                                infoChestCount.Initialize(game, gameView, cost);
                            }
                            else
                            {
                                costButton.costText.SetText(cost.dropCount.ToString(), true);
                            }

                            UpdateTextColor(game, costButton);
                        }
                    }
                }
            }
            else
            {
                // With no cost, only the regular panel is left active, showing the free word.
                if (costButton.adsCostPanel != null)
                    costButton.adsCostPanel.SetActive(false);
                if (costButton.nonAdsCostPanel != null)
                    costButton.nonAdsCostPanel.SetActive(true);
                if (costButton.altCostPanel != null)
                    costButton.altCostPanel.SetActive(false);

                costButton.costInfo?.Unload();
                costButton.costText.SetText(I2.Loc.ScriptLocalization.Word.Free, true);
            }

            // The alert is updated on every path, including free buttons.
            UpdateAlert(game, gameView, costButton);
        }

        public static void OnButtonClick(BaseGame game, BaseGameView gameView, UICostButton costButton)
        {
            // A store-purchase click is refused with a system text while the product has no
            // pricing, which matches the unavailable label from Initialize.
            if (costButton.Cost?.specType == SpecType.IAP)
            {
                var skyStoreSubManager = MetaManager.instance.GetSubManager<SkyStoreSubManager>();
                var productId = LootChestExt.GetIAPProductId(costButton.Cost);
                var product = skyStoreSubManager.GetProductPricing(productId);
                if (product == null)
                {
                    // product not available yet, show a message
                    MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(I2.Loc.ScriptLocalization.Word.Unavailable);
                    return;
                }
            }

            // All other cases, including ad and alternative costs, only forward to onClick;
            // affordability is not checked here.
            costButton.onClick?.Invoke();
        }

        /// <summary>
        /// With no AltCost and no ad cost, only the colour and the alert can change. With either, a
        /// change in the owned count can switch panels, so everything is rebuilt.
        /// </summary>
        public static void Refresh(BaseGame game, BaseGameView gameView, UICostButton costButton)
        {
            // A null Cost with a null AltCost also takes this path, because the null spec then
            // compares unequal to AdTimer.
            if (costButton.AltCost == null && costButton.Cost?.specType != SpecType.AdTimer)
            {
                UpdateTextColor(game, costButton);
                UpdateAlert(game, gameView, costButton);
            }
            else
            {
                Initialize(game, gameView, costButton, costButton.Cost, costButton.AltCost);
            }
        }

        public static TMPro.TMP_Text GetButtonText(BaseGame game, BaseGameView gameView, UICostButton costButton)
        {
            return costButton.button?.buttonText;
        }

        /// <summary>
        /// Looks at the AltCost property and at the skip-ad ticket fallback that Initialize
        /// derives.
        /// </summary>
        public static TMPro.TMP_Text GetCostText(BaseGame game, BaseGameView gameView, UICostButton costButton)
        {
            var ownAltCostCount = IdleNum.zero;
            var altCostRes = costButton.AltCost;
            // This must stay in step with Initialize's fallback; if the two differ, the returned
            // text belongs to a hidden panel.
            if (altCostRes == null && costButton.Cost != null && costButton.Cost.specType == SpecType.AdTimer)
            {
                altCostRes = LootChest.ChestSkipAdTix((int)costButton.Cost.dropCount);
                altCostRes.dropLvl = costButton.Cost.dropLvl;
            }
            if (altCostRes != null)
            {
                ownAltCostCount = game.GetPlayerOwnCount(altCostRes);
            }

            if (ownAltCostCount > IdleNum.zero)
            {
                return costButton.altCostText;
            }
            else if (costButton.Cost != null)
            {
                // Besides choosing a text, this branch hides the alt-cost panel.
                if (costButton.altCostPanel != null)
                    costButton.altCostPanel.SetActive(false);

                if (costButton.Cost.specType == SpecType.AdTimer)
                {
                    return costButton.adsText;
                }
                else
                {
                    return costButton.costText;
                }
            }
            else
            {
                return costButton.costText;
            }
        }

        static void UpdateTextColor(BaseGame game, UICostButton costButton)
        {
            // Null, store and ad costs always get the enough colour; only other costs are checked
            // against what the player owns.
            if (costButton.Cost == null)
            {
                costButton.costText.SetColor(costButton.enoughTextColor);
            }
            else if (costButton.Cost.specType == SpecType.IAP || costButton.Cost.specType == SpecType.AdTimer)
            {
                costButton.costText.SetColor(costButton.enoughTextColor);
            }
            else if (game.IsHaveEnough(costButton.Cost))
            {
                costButton.costText.SetColor(costButton.enoughTextColor);
            }
            else
            {
                costButton.costText.SetColor(costButton.notEnoughTextColor);
            }
        }

        static void UpdateAlert(BaseGame game, BaseGameView gameView, UICostButton costButton)
        {
            if (costButton.anchorAlert == null)
                return;

            var isHaveAlert = false;

            // Ad costs always raise the alert.
            if (costButton.Cost?.specType == SpecType.AdTimer)
                isHaveAlert = true;

            if (costButton.AltCost != null // consider player have changed devices and earned ads sessions but has not updated ad timer
                && (costButton.AltCost.specType == SpecType.ItemTierUpKey || 
                costButton.AltCost.specType == SpecType.ItemTierUpKeyPlusSector ||
                costButton.AltCost.specType == SpecType.ItemInteriorTierUpKey)
                && game.GetPlayerOwnCount(costButton.AltCost) > 0 
                )
                isHaveAlert = true;

            // The final flag adds or removes the badge, so the badge is removed when neither case
            // holds.
            costButton.anchorAlert.AddOrRemoveChild(isHaveAlert);
        }
    }
}
