using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
    public partial class UnitViewComp
    {
        /// <summary>
        /// A tap on one of the comp's buttons counts as a tap on its unit.
        /// </summary>
        public void OnViewEventUnitClicked()
        {
            CoreGameView gameView = GetComponentInParent<CoreGameView>();
            gameView?.ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(Unit));
        }
    }
}
