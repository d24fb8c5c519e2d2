/*
 * Pays out stored tips when a tips claim arrives for the cafe truck slot or the bakery windmill
 * slot. The slot decides the resource, acorns or flour, and the ad multiplier, which is the base
 * value from the settings plus the matching perk bonus. The whole stored tip total is granted at
 * the slot's world position, multiplied first if an ad was watched. The tips store for that
 * resource is then cleared.
 */
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventDecorTipsClaimAIHandler : ViewEventDecorClickedAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            var data = myEventData as ViewEventDecorTipsClaimData;
            // Claims for any slot other than the truck and the windmill are ignored without an
            // error.
            if (data.decorSlot.templateId != CoreGameSettings.GetSettings().cafeTruckDecorSlotId &&
                data.decorSlot.templateId != CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId)
            {
                return;
            }

            var tipsType = SpecType.None;
            var tipMultiplyOnAd = SkyNum.One;
            if (data.decorSlot.templateId == CoreGameSettings.GetSettings().cafeTruckDecorSlotId)
            {
                tipsType = SpecType.Acorn;
                tipMultiplyOnAd = CoreGameSettings.GetSettings().acornTipsMulOnAds +
                                  context.game.CountPerkValue(SpecType.WatchAdMul, SkyAdsCategory.TipsAcorn.ToString());
            }
            else if (data.decorSlot.templateId == CoreGameSettings.GetSettings().bakeryWindmillDecorSlotId)
            {
                tipsType = SpecType.Flour;
                tipMultiplyOnAd = CoreGameSettings.GetSettings().flourTipsMulOnAds +
                                  context.game.CountPerkValue(SpecType.WatchAdMul, SkyAdsCategory.TipsFlour.ToString());
            }
            else
            {
                throw new UnityException("[ViewEventDecorTipsClaimAIHandler].ExecuteInternal Unsupported decorSlot: " + data.decorSlot?.templateId);
            }

            var game = context.game;
            var tipValue = game.GetTotalTips(tipsType);
            if(data.isWatchedAd)
            {
                // The total is multiplied as a SkyNum and rounded back to a long: 40 tips with a
                // multiplier of 2.5 become 100.
                tipValue = ((SkyNum)(double)tipValue * tipMultiplyOnAd).RoundToLong();
            }
            var room = context.game.GetRoomByDecorSlot(data.decorSlot.templateId);
            var roomView = context.view.GetSubView<RoomsSubView>().GetRoomViewByTemplateId(room.templateId);
            // The slot's position in its room is converted through the room view to a world
            // position, which is passed as the origin of the resource change.
            var decorSlotPos = data.decorSlot.GetPos(context.game);
            var decorSlotWorldPos = roomView.RoomToWorldPosition(decorSlotPos);
            game.ModifyResourceCount(tipsType, tipValue, null, decorSlotWorldPos, false, "Tips");
            // The tips for this resource are cleared only after they have been granted.
            game.ClearTipsCache(tipsType);
        }
    }
}
