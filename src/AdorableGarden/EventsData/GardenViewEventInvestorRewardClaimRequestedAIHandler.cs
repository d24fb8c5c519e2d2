/*
 * Turns an investor reward claim request into either a claim or a dismissal on the investor
 * sub-controller. A positive claim state claims the reward. Once the callback reports success, the
 * loot flies up from the investor's on-screen position. A claim state of zero or below dismisses
 * the investor instead.
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden;
using Miraren;
using UnityEngine.UI;
using Miraren.View;
using Miraren.Analytics;
using Miraren.AdorableGarden.Loot;
using I2.Loc;

namespace Miraren.AdorableGarden.EventsData
{
public partial class GardenViewEventInvestorRewardClaimRequestedAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
ViewEventInvestorRewardClaimRequestedData eventData = (ViewEventInvestorRewardClaimRequestedData)myEventData;
var ctrlInvestor = context.Ai.GetAISubController<InvestorGardenAISubController>();
// Any claimState above zero counts as a claim and is passed on unchanged; for example, 0 or -1
// takes the dismiss branch.
if(eventData.claimState>0){
ctrlInvestor.ClaimInvestorReward(eventData.claimState, (err, reward)=>{
// A non-empty error string shows a critical system message and returns, so no loot animation
// plays.
if(!string.IsNullOrEmpty(err)){
    MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemTextCritical(err);
    return;
}
SkyDebug.Log($"[GardenViewEventInvestorRewardClaimRequestedAIHandler].ExecuteInternal Claim Reward: {reward}");
var invUnit = context.game.GetUnit(ctrlInvestor.investorInstanceId);
var camera = context.View.GetSubView<CameraSubView>().targetCamera;
var unitView = context.View.GetSubView<UnitsSubView>().GetUnitView(ctrlInvestor.investorInstanceId);
// The loot fly-up starts in screen space, so the investor unit view's world position is projected
// through the garden camera.
var rewardPos = camera.WorldToScreenPoint(unitView.transform.position);
MetaManager.instance.view.GetSubView<LootGainSubView>().FlyUpLoot(context.Game, context.View, reward, rewardPos);
});
} else{
ctrlInvestor.DismissInvestor();
}
}}
}
