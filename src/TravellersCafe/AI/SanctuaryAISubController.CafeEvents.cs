using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.AI
{
    public partial class SanctuaryAISubController
    {
        /// <summary>
        /// As TutorialClearSlots(decorSlot), for a tutorial that passes its own context.
        /// </summary>
        public void TutorialClearSlots(GameLogicContext context, DecorSlot decorSlot) =>
            SanctuaryAISubControllerExtension.TutorialClearSlots(this, context, decorSlot);
    }
}
