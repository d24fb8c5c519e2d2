using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;
using Miraren.View;

namespace Miraren.AdorableGarden.EventsData
{
/// <summary>
///  You can have multiple EventHandlers and each one can pick and perform a certain action based on input data.   Sometimes the view needs to interpret and handle different change with action.
/// </summary>
public class ModelEventDecorSlotUpgradedAIHandler : YardModelEventAIHandler
{
    /// <summary>
    /// Opens the choice overlay for the upgraded decor slot. If the view is hidden, it requests the
    /// room view first.
    /// </summary>
    protected override void ExecuteInternal(YardLogicContext context, EventData myEventData)
    {
        if (!context.View.IsViewDisplayed)
        {
            context.View.ViewEventGameViewStateChangeRequested?.Invoke(
                EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Room)
            );
        }
        // A direct cast, so any other event data type throws InvalidCastException.
        ModelEventDecorSlotUpgradedData eventData = (ModelEventDecorSlotUpgradedData)myEventData;
        DecorSlotAISubController subController = context.Ai.GetAISubController<DecorSlotAISubController>();
        var choices = subController.GetSecondaryChoices(eventData.decorSlotId);
        // The prefab is loaded from Resources by path and name.
        var prefab = new SkyAssetPrefab(AssetLoadType.Resources, "yardgame/decors/prefabs", "DecorSlotSelectView");
        var overlaySubview = MetaManager.instance.view.GetSubView<OverlaySubView>();

        var newDecorSlotSelectView = overlaySubview.Create<DecorSlotSelectView>(prefab);
        newDecorSlotSelectView.Initialize(context.Game, context.View, eventData.decorSlotId, choices);
        overlaySubview.Open(newDecorSlotSelectView);

        subController.GetOrGenNextDecorUnlocks();
    }
}
}
