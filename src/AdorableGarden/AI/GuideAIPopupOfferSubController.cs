/*
 * Shows the store's next popup offer and picks one of three paths by offer id: a decor series
 * view, an endless offer view, or a generic offer popup. When the offer-ammo config is on, popups
 * are rate-limited. TriggerOfferAmmo records a pending trigger source, IsTriggerWhenEnabled
 * requires that trigger plus spare ammo, and ExecuteGuide spends one unit and clears the trigger.
 * Ammo refills one unit per 180 seconds of realtime up to MAX_AMMO. The store manager's
 * offerAmmoCount and offerAmmoRefillAt hold that state, and GetOfferAmmoCount advances them as it
 * reads.
 */
using System;
using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.SkyStore;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIPopupOfferSubController : GuideAIPopupSubController
    {

        /// <summary>
        /// With a cap of 1, the Math.Min clamps below never let a refill push the count above one.
        /// </summary>
        public const int MAX_AMMO = 1;
        public const int AMMO_REFILL_SEC = 60 * 3;

        /// <summary>
        /// A call made with no ammo left is dropped, not queued. A later call must set the source
        /// again.
        /// </summary>
        public static void TriggerOfferAmmo(BaseGame game, string source)
        {
            if (ConfigUtilExt.IsOfferAmmo() && GetOfferAmmoCount(game) > 0)
            {
                game.storeManager.pendingOfferTrigger = source;
            }
        }

        /// <summary>
        /// This has side effects: whenever enough time has passed, it writes the refill bookkeeping
        /// back to the store manager.
        /// </summary>
        public static int GetOfferAmmoCount(BaseGame game)
        {
            if (ConfigUtilExt.IsOfferAmmo() == false)
            {
                return 0;
            }

            var man = game.storeManager;
            // Seconds since app start, truncated to whole seconds. offerAmmoRefillAt is compared
            // on this same clock.
            long currentTimeSec = (long)Time.realtimeSinceStartup;
            // Before the refill time nothing changes, and the stored count is returned as is.
            if (currentTimeSec < man.offerAmmoRefillAt)
            {
                return man.offerAmmoCount;
            }

            // While full, the refill time is pulled up to now on every read. Refill time therefore
            // accrues only from the last moment the count was seen full.
            if (man.offerAmmoCount >= MAX_AMMO)
            {
                man.offerAmmoCount = MAX_AMMO;
                man.offerAmmoRefillAt = currentTimeSec;
            }
            else
            {
                // Example: count 0, refillAt 100, now 500. Then diff is 400, refillCount is 2, and
                // the count becomes min(1, 0 + min(1, 2)) = 1. That reaches the cap, so refillAt
                // becomes 500. Below the cap, refillAt would advance by whole periods only,
                // keeping the leftover seconds.
                long diffSec = currentTimeSec - man.offerAmmoRefillAt;
                long refillCount = diffSec / AMMO_REFILL_SEC;
                // Under 180 seconds since refillAt, integer division gives 0 and nothing is
                // written.
                if (refillCount > 0)
                {
                    man.offerAmmoCount = Math.Min(MAX_AMMO, man.offerAmmoCount + (int)Math.Min(MAX_AMMO, refillCount));
                    man.offerAmmoRefillAt = (man.offerAmmoCount >= MAX_AMMO) ? currentTimeSec : man.offerAmmoRefillAt + (refillCount * AMMO_REFILL_SEC);
                }
            }

            return man.offerAmmoCount;
        }

        public override string GetGuideId()
        {
            return "GuidePopupOffer";
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            if (coreContext.Game.IsUnlocked() == false)
            {
                return false;
            }
            if (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(coreContext.game.storeManager.nextPopupOfferId))
            {
                return false;
            }

            var storeMan = coreContext.Game.storeManager;
            if (ConfigUtilExt.IsOfferAmmo())
            {
                // With ammo on, a popup needs a source set by TriggerOfferAmmo and a unit still
                // available. GetOfferAmmoCount may also refill here.
                if (storeMan.pendingOfferTrigger == null || GetOfferAmmoCount(coreContext.Game) <= 0)
                {
                    return false;
                }
            }
            else
            {
                // With ammo off, a stale trigger is cleared so ExecuteGuide won't decrement ammo
                // for it.
                storeMan.pendingOfferTrigger = null;
            }

            // Two ids name special views rather than store offers. EndlessOffer needs items left.
            // DecorSeries needs the view displayed and a next step index of 0 or more.
            if (coreContext.game.storeManager.nextPopupOfferId == "EndlessOffer")
            {
                return coreContext.Game.IsEndlessOfferHasItemsLeft();
            }
            else if (coreContext.game.storeManager.nextPopupOfferId == "DecorSeries")
            {
                return coreContext.View.IsViewDisplayed && (coreContext.Game.GetNextStepIndex() >= 0);
            }
            else
            {
                var tgtOfferId = coreContext.game.storeManager.nextPopupOfferId;
                var offer = coreContext.game.storeManager.skyStoreData.GetOfferById(tgtOfferId);
                // Any other id must exist in store data and not be sold out. For example,
                // boughtCount 1 with maxPurchaseCount 1 blocks it.
                if (offer == null || offer.boughtCount >= offer.maxPurchaseCount)
                {
                    return false;
                }
            }

            return true;
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            var storeMan = coreContext.Game.storeManager;
            // Ammo is spent once per shown popup, and only when a trigger was pending.
            if (storeMan.pendingOfferTrigger != null)
            {
                --storeMan.offerAmmoCount;
                storeMan.pendingOfferTrigger = null;
            }

            SkyStoreGardenAISubController controller = coreContext.Ai.GetAISubController<SkyStoreGardenAISubController>();
            var tgtOfferId = coreContext.game.storeManager.nextPopupOfferId;
            if (tgtOfferId == "DecorSeries")
            {
                coreContext.Game.OpenDecorSeriesView(coreContext.View);
                // For the two view-based offers, OnPopupOfferShown is reported right after
                // opening. For store offers it is reported only after the popup closes.
                controller.OnPopupOfferShown(tgtOfferId, true);

                var ovlMan = MetaManager.instance.view.GetSubView<OverlaySubView>();
                // The opened view is fetched back from the overlay sub-view. If it isn't found,
                // the wait loop exits at once.
                var decorSeriesView = ovlMan.GetOpenedOverlay<DecorSeriesView>();
                while (decorSeriesView?.IsOpen == true)
                {
                    yield return null;
                }
                yield break;
            }
            else if (tgtOfferId == "EndlessOffer")
            {
                coreContext.Game.OpenEndlessOfferView(coreContext.View);
                controller.OnPopupOfferShown(tgtOfferId, true);

                var ovlMan = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var endlessOfferView = ovlMan.GetOpenedOverlay<EndlessOfferView>();
                while (endlessOfferView?.IsOpen == true)
                {
                    yield return null;
                }
                yield break;
            }

            // Special offer
            var offerData = coreContext.game.storeManager.skyStoreData.GetOfferById(tgtOfferId);
            if (offerData == null)
            {
                throw new UnityException("[GuiAIPopupOfferSubControll].ExecuteGuide No offer found: " + tgtOfferId);
            }

            // This passes false where the last-chance guide passes true for the same call.
            var popupView = ViewStoreUtil.OpenPopupView(coreContext.game, coreContext.view, offerData, false);
            while (popupView?.IsOpen == true)
            {
                yield return null;
            }

            controller.OnPopupOfferShown(tgtOfferId, true);
        }

        /// <summary>
        /// Nothing is marked completed in this class, so the guide can show again whenever the
        /// trigger checks pass.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
        }

    }
}
