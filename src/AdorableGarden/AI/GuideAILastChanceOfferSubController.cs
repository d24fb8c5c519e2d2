/*
 * Shows a last-chance store offer as a popup when the garden context reports one. If the offer
 * still has a store status after the popup closes, it is rejected through the store AI
 * sub-controller. IsTriggerWhenEnabled and ExecuteGuide both read the offer id through
 * GetTargetExpiredOffer, so they agree on which offer is meant.
 */
using System.Collections;
using UnityEngine;
using Miraren.SkyStore;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAILastChanceOfferSubController : GuideAIPopupSubController
    {

        public override string GetGuideId()
        {
            return "GuideLastChanceOffer";
        }

        public override bool IsTriggerWhenEnabled(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            GardenTemplate tplGarden = GardenTemplate.GetGardenTemplateById(coreContext.Game.gardenTemplateId);

            int avatarStage = coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_TURN);
            int avatarProg = coreContext.Game.playerStatsManager.GetPlayerStat<int>(PlayerStat.PLAYERSTATS_AVATAR_PROGRESS);

            // Both stats at zero or below block the guide. For example, stage 0 with progress 0
            // fails, while stage 0 with progress 1 passes.
            if (avatarStage <= 0 && avatarProg <= 0)
            {
                return false;
            }

            // Any overlay already open blocks the popup, so it is not stacked over another
            // overlay.
            if (MetaManager.instance.view.GetSubView<OverlaySubView>().GetOpenedOverlayCount() > 0)
            {
                return false;
            }


            return !string.IsNullOrEmpty(GetTargetExpiredOffer(coreContext, yardContext, houseContext));
        }

        /// <summary>
        /// Null or empty means there is no offer to show, which makes IsTriggerWhenEnabled return
        /// false.
        /// </summary>
        public string GetTargetExpiredOffer(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            return coreContext.GetLastChanceOffer();
        }

        public override IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            string tgtOfferId = GetTargetExpiredOffer(coreContext, yardContext, houseContext);
            var offerData = coreContext.game.storeManager.skyStoreData.GetOfferById(tgtOfferId);
            // The id passed the trigger check but may not resolve in store data. A missing offer
            // throws instead of opening an empty popup.
            if (offerData == null)
            {
                throw new UnityException("[GuideAILastChanceOfferSubController].ExecuteGuide No offer found: " + tgtOfferId);
            }

            var popupView = ViewStoreUtil.OpenPopupView(coreContext.game, coreContext.view, offerData, true);
            // The `?.IsOpen == true` test ends the wait at once if no view came back. Otherwise it
            // yields one frame at a time until the popup closes.
            while (popupView?.IsOpen == true)
            {
                yield return null;
            }

            // 오픈했는데 오퍼 상태가 그대로 남아 있다면, 거절한 것.
            if (coreContext.Game.storeManager.GetOfferStatus(tgtOfferId) != null)
            {
                // Rejection goes to the store AI sub-controller with the same offer id.
                coreContext.Ai.GetAISubController<SkyStoreGardenAISubController>().RejectLastChanceOffer(tgtOfferId);
            }
        }

        /// <summary>
        /// Nothing is marked completed in this class, so a rerun depends on what GetLastChanceOffer
        /// returns next time.
        /// </summary>
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {

        }
    }
}
