using LootData;

namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The special guests' own actions, e.g. the stork's gifts (SpecialUnitSubControllerExtension).
    /// </summary>
    public class SpecialUnitSubController : CoreGameAISubController
    {
        public Chest StorkClaimGift(int index) => SpecialUnitSubControllerExtension.StorkClaimGift(context, index);
        public Chest[] StorkClaimAll() => SpecialUnitSubControllerExtension.StorkClaimAll(context);
        public void StorkDone() => SpecialUnitSubControllerExtension.StorkDone(context);
    }
}
