using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.AI
{
    public partial class AIUnit
    {
        /// <summary>
        /// The player tapped the unit: its current action's controller answers (a seated guest orders, a special
        /// guest starts its game ...).
        /// </summary>
        public void OnViewEventUnitClicked(ViewEventUnitClickedData eventData)
        {
            AIAction action = GetCurAction();
            if (action != null)
            {
                AIActionController.GetAIActionController(action).OnViewEventUnitClicked(action, eventData);
            }
        }
    }
}
