/*
 * Forwards unit creation, the ad boost and the decor shop from the garden context to
 * GardenGameAIExt and DailyDecorShopGardenAISubControllerExt, always passing the context itself
 * first.
 */
namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden context's join to the unit factory, the ad boost and the decor shop.
    /// </summary>
    public partial class GardenLogicContext
    {
        public long CreateNewStoryUnit(string storyUnitTemplateId) => GardenGameAIExt.CreateNewStoryUnit(this, storyUnitTemplateId);
        /// <summary>
        /// Each unit factory returns the long that the extension gives back; a
        /// defaultAIDispatcherId left out is passed on as null.
        /// </summary>
        public long CreateNewFestivalUnit(string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewFestivalUnit(this, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        public long CreateNewPetSpecialGuestUnit(string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewPetSpecialGuestUnit(this, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        public long CreateNewBoostUnit(string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewBoostUnit(this, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        /// <summary>
        /// Nothing is returned here; the bool outcome reaches the caller only through doneCallback,
        /// when the extension invokes it.
        /// </summary>
        public void WatchAdToBoost(System.Action<bool> doneCallback) => GardenGameAIExt.WatchAdToBoost(this, doneCallback);
        public void OpenShop() => DailyDecorShopGardenAISubControllerExt.OpenShop(this);
    }
}
