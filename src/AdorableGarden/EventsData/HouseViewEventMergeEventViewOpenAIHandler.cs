/*
 * Opens the merge event view when a merge event controller is active. The view is built from that
 * controller's prefab and initialized with the id of the active MergeEventDef. The event is marked
 * opened before initialization, and then the view is shown.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventMergeEventViewOpenAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		_ = (ViewEventMergeEventViewOpenData)myEventData;
		SkyDebug.Log("[HouseViewEventMergeEventViewOpenAIHandler].ExecuteInternal");
		Miraren.AdorableGarden.AI.MergeEventController activeMergeEventController = Miraren.AdorableGarden.AI.MergeEventController.GetActiveMergeEventController(context.Game);
		if (activeMergeEventController != null)
		{
			// The event id comes from the active template definition, not from the controller.
			global::Miraren.AdorableGarden.Template.MergeEventDef active = global::Miraren.AdorableGarden.Template.MergeEventDef.GetActive();
			global::Miraren.SkyAssetPrefab eventViewPrefab = activeMergeEventController.GetEventViewPrefab();
			global::Miraren.View.OverlaySubView subView = global::MetaManager.instance.view.GetSubView<global::Miraren.View.OverlaySubView>();
			global::Miraren.AdorableGarden.View.UIMergeEventView mergeEventView = subView.Create<global::Miraren.AdorableGarden.View.UIMergeEventView>(eventViewPrefab);
			// Set before Initialize, so the event counts as opened even if initialization throws.
			context.Game.mergeEventManager.wasEventOpened = true;
			mergeEventView.Initialize(context.Game, context.View, active.id);
			subView.Open(mergeEventView);
		}
	}
}
