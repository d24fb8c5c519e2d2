/*
 * Opens the festival event view when a festival controller is current. The view is created from
 * that controller's prefab and initialized with the festival event id and the event's isLastChance
 * flag. The handler then marks the event as opened and shows the view.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventFestivalEventViewOpenAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventFestivalEventViewOpenData viewEventFestivalEventViewOpenData = (ViewEventFestivalEventViewOpenData)myEventData;
		SkyDebug.Log("[HouseViewEventFestivalEventViewOpenAIHandler].ExecuteInternal");
		Miraren.AdorableGarden.AI.FestivalController curFestivalController = Miraren.AdorableGarden.AI.FestivalController.GetCurFestivalController(context.game);
		if (curFestivalController != null)
		{
			global::Miraren.SkyAssetPrefab eventViewPrefab = curFestivalController.GetEventViewPrefab();
			global::Miraren.View.OverlaySubView subView = global::MetaManager.instance.view.GetSubView<global::Miraren.View.OverlaySubView>();
			global::Miraren.AdorableGarden.View.UIFestivalEventView festivalEventView = subView.Create<global::Miraren.AdorableGarden.View.UIFestivalEventView>(eventViewPrefab);
			// The wasEventOpened flag below is set only if this Initialize returns normally.
			festivalEventView.Initialize(context.Game, context.View, context.Game.festivalManager.eventId, viewEventFestivalEventViewOpenData.isLastChance);
			context.Game.festivalManager.wasEventOpened = true;
			subView.Open(festivalEventView);
		}
	}
}
