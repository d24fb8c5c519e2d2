using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorViewComp
    {
        /// <summary>
        /// A tap on one of the comp's buttons counts as a tap on its decor slot.
        /// </summary>
        public void OnViewEventDecorClicked()
        {
            CoreGameView gameView = GetComponentInParent<CoreGameView>();
            DecorSlot decorSlot = GetComponentInParent<CoreGameScene>()?.game?.GetDecorSlot(decorSlotId);
            gameView?.ViewEventDecorClicked?.Invoke(EventDataPool.instance.GetViewEventDecorClickedData(decorSlot));
        }
    }
}
