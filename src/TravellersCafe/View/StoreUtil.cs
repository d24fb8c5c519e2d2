/*
 * Routes a request to buy a special offer into one of several flows: a dialog offering coin or ad
 * purchase when the offer lists buyWithAds items; IAP with or without a confirm dialog; an instant
 * path for IAP_TEST or free offers; and a confirm dialog with affordability checks for everything
 * else. The caller learns the outcome only through requestSuccessCallback, whose bool is true when
 * the purchase is made by watching an ad. The callback is not invoked on refusal.
 * CreateBuyWithAdsDialog and CreateBuyConfirmDialog build and fill the dialogs from bundle
 * prefabs. CheckIsCanBuyItemRequirements optionally gates each success path.
 */
using System;
using I2.Loc;
using Miraren.Loot;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using Chest = LootData.Chest;
using Vector3 = UnityEngine.Vector3;

namespace Miraren.TravellersCafe.View
{
    public static class StoreUtil
    {
        /// <summary>
        /// Returns without a callback for a null or sold-out offer. When isCheckBuyItemsReqs is
        /// set, success also needs every bought item's requirements to be met. When
        /// isIapNeedConfirm is set, IAP offers go through a confirm dialog first.
        /// </summary>
        public static void RequestOfferPurchase(CoreGame game, CoreGameView gameView, SkySpecialOffer offer, Action<bool> requestSuccessCallback, 
            bool isCheckBuyItemsReqs = false, bool isIapNeedConfirm = false)
        {
            if (offer == null)
            {
                SkyDebug.LogWarning("[StoreUtil].RequestOfferPurchase: Null offer");
                return;
            }

            // A maxPurchaseCount of zero or less means no limit. For example, with a max of 3 and
            // 3 bought, the request stops here.
            if (offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
            {
                SkyDebug.LogWarning("[StoreUtil].RequestOfferPurchase: Already purchased");
                return;
            }

            // Ad-purchasable offers take this branch whatever their cost type, so the cost-type
            // checks below never apply to them.
            if (offer.buyWithAds != null && offer.buyWithAds.Length > 0)
            {
                var dialog = CreateBuyWithAdsDialog(game, gameView, offer);
                dialog.BuyCallback = () =>
                {
                    // This path checks requirements against buyWithAds, not buy. If a requirement
                    // fails, the dialog stays open so the player can pick again.
                    if (!isCheckBuyItemsReqs || CheckIsCanBuyItemRequirements(game, offer.buyWithAds))
                    {
                        requestSuccessCallback(false);
                        dialog.Close();
                    }
                };
                dialog.AdsCallback = () => {
                    if (!isCheckBuyItemsReqs || CheckIsCanBuyItemRequirements(game, offer.buyWithAds))
                    {
                        requestSuccessCallback(true);
                        dialog.Close();
                    }
                };
                dialog.Open();
            }
            else
            {
                // IAP with no confirmation reports success at once; the dialog-free path still
                // honours the requirement check.
                if (offer.cost.specType == SpecType.IAP) // IAP
                {
                    if (isIapNeedConfirm)
                    {
                        var confirmDialog = CreateBuyConfirmDialog(game, gameView, offer);
                        confirmDialog.AcceptCallback = () => {
                            if (!isCheckBuyItemsReqs || CheckIsCanBuyItemRequirements(game, offer.buy))
                            {
                                requestSuccessCallback(false);
                                confirmDialog.Close();
                            }
                        };
                        confirmDialog.Open();
                    }
                    else
                    {
                        if (!isCheckBuyItemsReqs || CheckIsCanBuyItemRequirements(game, offer.buy))
                        {
                            requestSuccessCallback(false);
                        }
                    }
                }
                else if (offer.cost.specType == SpecType.IAP_TEST || offer.cost.dropCount <= 0)
                {
                    if (!isCheckBuyItemsReqs || CheckIsCanBuyItemRequirements(game, offer.buy))
                    {
                        requestSuccessCallback(false);
                    }
                }
                else
                {
                    var confirmDialog = CreateBuyConfirmDialog(game, gameView, offer);
                    confirmDialog.AcceptCallback = () => {
                        // AD_PURCHASE reports true and closes the dialog without checking funds or
                        // item requirements.
                        if (offer.cost.specType == SpecType.AD_PURCHASE) // Ad watching
                        {
                            requestSuccessCallback(true);
                            confirmDialog.Close();
                        }
                        else 
                        {
                            // Either the main cost or the alternative cost is enough. altCost is
                            // optional, hence the null guard.
                            if (game.IsHaveEnough(offer.cost) || (offer.altCost != null && game.IsHaveEnough(offer.altCost)))
                            {
                                if (!isCheckBuyItemsReqs || CheckIsCanBuyItemRequirements(game, offer.buy))
                                {
                                    requestSuccessCallback(false);
                                    confirmDialog.Close();
                                }
                            }
                            else
                            {
                                // When funds fall short, the store opens for the main cost and the
                                // confirm dialog is left open.
                                StoreOverlayController.OpenStoreByChestWhenNotEnough(game, gameView, offer.cost);
                            }
                        }
                    };
                    confirmDialog.Open();
                }
            }
        }

        /// <summary>
        /// Stops at the first item whose requirements fail and shows that item's message as
        /// floating text. An empty array returns true.
        /// </summary>
        private static bool CheckIsCanBuyItemRequirements(CoreGame game, Chest[] buyItems)
        {
            for (int i = 0; i < buyItems.Length; i++)
            {
                string message;
                if (!ChestExt.IsAllRequirementMet(game, buyItems[i], out message))
                {
                    UIUtil.AddFloatingText(message);
                    return false;
                }
            }

            return true;
        }
        
        private static StoreBuyWithAdsDialog CreateBuyWithAdsDialog(CoreGame game, CoreGameView gameView, SkySpecialOffer offer)
        {
            // Loads the ads dialog from the store bundle. The caller must assign BuyCallback and
            // AdsCallback before Open.
            var prefab = new SkyAssetPrefab(AssetLoadType.Bundle, "store/prefabs", "StoreBuyWithAdsDialog");
            var dialog = UIOverlayController.instance.CreateOverlay<StoreBuyWithAdsDialog>(prefab, null, true, null);
            dialog.Initialize(game, gameView, offer);
            return dialog;
        }

        private static StoreBuyConfirmDialog CreateBuyConfirmDialog(CoreGame game, CoreGameView gameView, SkySpecialOffer offer,
            bool isShowOfferItems = true)
        {
            StoreBuyConfirmDialog dialog = null;
            // A single DECOR or SKIN item gets its own preview prefab, initialised with that
            // item's dropType. The ?. skips initialisation when the prefab lacks the info
            // component.
            if (offer.buy.Length == 1)
            {
                var specType = offer.buy[0].specType;
                if (specType == SpecType.DECOR)
                {
                    var prefab = new SkyAssetPrefab(AssetLoadType.Bundle,
                        "shared/decorupgrade/prefabs", "DecorPurchaseView_NoScroller");
                    dialog = UIOverlayController.instance.CreateOverlay<StoreBuyConfirmDialog>(prefab, null, true, null);
                    dialog.GetComponent<DecorInfo>()?.Initialize(game, gameView, offer.buy[0].dropType);
                }
                else if (specType == SpecType.SKIN)
                {
                    var prefab = new SkyAssetPrefab(AssetLoadType.Bundle,
                        "shared/skinmanage/prefabs", "SkinInfoView_StoreBuyDialog");
                    dialog = UIOverlayController.instance.CreateOverlay<StoreBuyConfirmDialog>(prefab, null, true, null);
                    dialog.GetComponent<SkinInfo>()?.Initialize(game, gameView, offer.buy[0].dropType);
                }
            }

            // Generic fallback. Both calls in RequestOfferPurchase leave isShowOfferItems at true,
            // so they get the multi-item prefab.
            if (dialog == null)
            {
                var prefab = isShowOfferItems
                    ? new SkyAssetPrefab(AssetLoadType.Bundle, "store/prefabs", "StoreBuyConfirmDialog_MultiItems")
                    : new SkyAssetPrefab(AssetLoadType.Bundle, "store/prefabs", "StoreBuyConfirmDialog");
                dialog = UIOverlayController.instance.CreateOverlay<StoreBuyConfirmDialog>(prefab, null, true, null);
            }
            
            // Embeds a preview of the offer. It uses the offer's own prefab when set, else the
            // default view. Its cost widgets are hidden because the dialog shows the cost itself.
            if (dialog.anchorOffer != null)
            {
                var offerPrefab = offer.offerPrefab
                                 ?? new SkyAssetPrefab(AssetLoadType.Bundle, "store/prefabs", "SkySpecialOfferView");
                dialog.anchorOffer.SetPrefab(offerPrefab);
                var offerView = dialog.anchorOffer.AddOrGetChild<SkySpecialOfferView>();
                offerView.Initialize(game, gameView, null, offer, false);
                offerView.uiCost.gameObject.SetActive(false);
                offerView.uiAltCost?.gameObject.SetActive(false);
                offerView.useAltCostText?.gameObject.SetActive(false);
            }

            if (offer.altCost != null)
            {
                // When the player owns any of the alternative currency, that is shown instead of
                // the main cost. The amount displayed is what the player owns, not the offer's
                // altCost amount.
                long playerAltCostOwnCount = offer.altCost.GetPlayerOwnCount(game);
                if (playerAltCostOwnCount > 0)
                {
                    dialog.buyCost.gameObject.SetActive(false);
                    if (dialog.buyAltCostPanel != null)
                    {
                        dialog.buyAltCostPanel.SetActive(true);
                    }

                    // Copies altCost so that changing dropCount leaves the offer's own data
                    // unchanged. For example, owning 3 alternative tokens makes the dialog show 3.
                    Chest expectAltCost = new Chest(offer.altCost);
                    expectAltCost.dropCount = (SkyNum)(double)playerAltCostOwnCount;
                    dialog.buyAltCost?.Initialize(game, gameView, expectAltCost);
                }
                else
                {
                    // Owning none of the alternative currency falls back to the normal cost view.
                    // buyCost must exist on every prefab, since it is used without a null check.
                    dialog.buyCost.gameObject.SetActive(true);
                    dialog.buyCost.Initialize(game, gameView, offer.cost);
                    if (dialog.buyAltCostPanel != null)
                    {
                        dialog.buyAltCostPanel.SetActive(false);
                    }
                }
            }
            else
            {
                dialog.buyCost.gameObject.SetActive(true);
                dialog.buyCost.Initialize(game, gameView, offer.cost);
            }
            
            // Resource and event-token costs add a resource counter at 1.75 scale, when the prefab
            // has a resource subview, so the player sees their balance.
            if (offer.cost.specType.IsResource() || offer.cost.specType.IsEventToken())
            {
                var resourceSubView = dialog.GetComponent<UIOverlayResourcesSubView>();
                if (resourceSubView != null)
                {
                    resourceSubView.resourceViewList?.AddResourceView(game, gameView, offer.cost.specType, 1.75f);
                }
            }
            
            if (dialog.itemText != null)
            {
                // Title priority: the offer's name, then the single item's name and count, else
                // empty text, which clears any text the prefab set.
                if (!string.IsNullOrEmpty(offer.name))
                {
                    dialog.itemText.SetText(offer.name);
                }
                else if (offer.buy.Length == 1)
                {
                    string name = GetItemNameAndCountString(offer.buy[0]);
                    dialog.itemText.SetText(name);
                }
                else
                {
                    dialog.itemText.SetText(string.Empty);
                }  
            }

            if (dialog.offerItemInfoPool != null)
            {
                // Adds one pooled UIChestInfo per bought item, in the offer's order.
                foreach (var it in offer.buy)
                {
                    var chestInfo = dialog.offerItemInfoPool.Get<UIChestInfo>();
                    chestInfo.SetChest(game, gameView, it, null);
                }
            }

            if (dialog.offerItemNameCountPool != null)
            {
                // Adds one pooled name-and-count line per bought item, in the same order as the
                // info pool.
                foreach (var it in offer.buy)
                {
                    var nameTextMp = dialog.offerItemNameCountPool.Get<TMPro.TMP_Text>();
                    nameTextMp.SetText(GetItemNameAndCountString(it));
                }
            }

            return dialog;
        }
        
        private static string GetItemNameAndCountString(Chest item)
        {
            // A count of zero or less shows the bare loot name. Otherwise the count is rounded to
            // an int and formatted into the localized ItemAndQuantity string.
            if (item.dropCount <= 0)
            {
                return item.GetLootName();
            }
            return new StringParamLoc(ScriptLocalization.Store.ItemAndQuantity,
                                                item.GetLootName(),
                                                StringUtil.ToString(item.dropCount.RoundToInt(), null, false, 2.2f));    
        }

    }
}
