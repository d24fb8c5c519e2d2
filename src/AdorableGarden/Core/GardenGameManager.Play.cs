using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// Once the garden is built (Awake), the view gets the sub-view that keeps the units' views, and the
        /// floors' unit events (entered, moved, exited...) play their view handlers, which make and move
        /// those views (the A* seeker a unit paths with is on its view); a tap on a unit's view reaches
        /// its ctrls and asks the garden view to click it.
        /// </summary>
        void OnEnable()
        {
            if (context == null || context.View.GetSubView<UnitsSubView>() != null)
            {
                return;
            }
            UnitsSubView unitsSubView = AddPart<UnitsSubView>(context.View.transform, "UnitsSubView");
            unitsSubView.unitViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "UnitViewPool");
            unitsSubView.guestViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "GuestViewPool");
            unitsSubView.staffViewPool = AddPart<GameObjectPool>(unitsSubView.transform, "StaffViewPool");
            unitsSubView.ViewEventUnitClicked = instanceId =>
            {
                UnitView unitView = unitsSubView.GetUnitView(instanceId);
                foreach (UnitViewCtrl ctrl in unitView.ctrls)
                {
                    ctrl.OnUnitClicked(context.Game, context.View, unitView);
                }
                context.View.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(instanceId));
            };
            context.Game.ModelEventUnit += eventData =>
            {
                if (GardenModelEventViewHandler.IsHandled(eventData.GetType()))
                {
                    context.View.StartCoroutine(GardenModelEventViewHandler.GetAndPlay(context.Game, context.View, eventData));
                }
            };
        }
    }
}
