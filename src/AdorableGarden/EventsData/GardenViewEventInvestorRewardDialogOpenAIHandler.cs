/*
 * Opens the investor reward claim dialog. It fetches or generates the reward on the investor
 * sub-controller, builds the dialog from a resource prefab on the shared overlay, initializes it
 * with that reward and opens it. It then tells the sub-controller that the dialog is open.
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
public partial class GardenViewEventInvestorRewardDialogOpenAIHandler : GardenViewEventAIHandler{
override protected void ExecuteInternal(GardenLogicContext context, EventData myEventData){
_ = (ViewEventInvestorRewardDialogOpenData)myEventData;
var ctrlInvestor = context.Ai.GetAISubController<InvestorGardenAISubController>();
var reward = ctrlInvestor.GetOrGenInvestorReward();
// A null reward is only logged; the dialog is still created and initialized with it.
if(reward==null){
SkyDebug.LogWarning("[GardenViewEventInvestorRewardDialogOpenAIHandler].ExecuteInternal Null reward");
}

var prefabInvestorClaim = new SkyAssetPrefab(AssetLoadType.Resource, "gardengame/ui/investor/prefabs", "InvestorRewardClaimView");
var overlay = MetaManager.instance.view.GetSubView<OverlaySubView>();
var investorClaimDialog = overlay.Create<InvestorRewardClaimView>(prefabInvestorClaim);
investorClaimDialog.Initialize(context.Game, context.View, reward);
overlay.Open(investorClaimDialog);

// Runs after the overlay has opened the dialog.
ctrlInvestor.OnInvestorClaimDialogOpen(context);

}}
}
