namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// What every scene shares: the player's gear and house decor, and the player's id.
    /// </summary>
    public partial class BaseGame
    {
        public GearManager gearManager = new GearManager();
        public HouseManager houseManager = new HouseManager();
        public System.Action<Miraren.AdorableGarden.EventsData.ModelEventChallengeGachaItemsUpdatedData> ModelEventChallengeGachaItemsUpdated;

    }
}
