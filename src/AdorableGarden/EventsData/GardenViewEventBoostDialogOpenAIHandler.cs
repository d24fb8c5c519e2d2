/*
 * Opens the boost confirmation dialog. It loads the BoostConfirmDialog overlay, chooses two value
 * labels for the requested boost type, initializes the dialog with those labels and a gem amount
 * from LootChest.ChestGems, opens it, and then notifies the investor sub-controller.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBoostDialogOpenAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBoostDialogOpenData)myEventData;

            var investorGardenAISubController = context.Ai.GetAISubController<InvestorGardenAISubController>();

            var overlayAssetPrefab = new SkyAssetPrefab(AssetLoadType.HashAssetPrefabsIAP, "gardengame/ui/boost/prefabs", "BoostConfirmDialog");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

            var boostConfirmDialog = overlaySubView.Create<BoostConfirmDialog>(overlayAssetPrefab);

            string valueText1 = null;
            string valueText2 = null;

            var upFrontGems = LootChest.ChestGems(25);

            // Both handled types build the same labels: 1.75 and 2 are formatted to two decimals,
            // giving "1.75" and "2.00", and each is inserted into the ValueMult string. Any other
            // boost type leaves both labels null.
            switch (eventData.boostType)
            {
                case BoostConfirmDialog.BoostType.HarvestSpd:
                    valueText1 = (string)new StringParamLoc(ScriptLocalization.Boost.ValueMult, 1.75f.ToString("0.00"));
                    valueText2 = (string)new StringParamLoc(ScriptLocalization.Boost.ValueMult, 2f.ToString("0.00"));
                    break;
                case BoostConfirmDialog.BoostType.MoveSpd:
                    valueText1 = (string)new StringParamLoc(ScriptLocalization.Boost.ValueMult, 1.75f.ToString("0.00"));
                    valueText2 = (string)new StringParamLoc(ScriptLocalization.Boost.ValueMult, 2f.ToString("0.00"));
                    break;
            }

            boostConfirmDialog.Initialize(context.Game, context.View, eventData.boostType, upFrontGems, valueText1, valueText2);
            overlaySubView.Open(boostConfirmDialog);

            // This runs after Open, so the dialog is already on the overlay when the controller is
            // told about it.
            investorGardenAISubController.OnBoostDialogOpen(context, eventData.boostType);
        }
    }
}
