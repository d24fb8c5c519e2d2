/*
 * When a skin is unlocked, passes its id and the context to
 * SpecialUnitsBuffManager.OnBuffUnlockSkin and does nothing else.
 */
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.AI;

namespace Miraren.TravellersCafe.EventsData {
    public class ModelEventSkinUnlockedAIHandler : ModelEventAIHandler {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData) {
            ModelEventSkinUnlockedData skinUnlockedData = eventData as ModelEventSkinUnlockedData;
            SpecialUnitsBuffManager.OnBuffUnlockSkin(context, skinUnlockedData.skinId);
        }
    }
}
