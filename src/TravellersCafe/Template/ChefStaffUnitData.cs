namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The chef's staff template; the stories name the chef by this class (its key is the template id).
    /// </summary>
    public class ChefStaffUnitData : StaffUnitData
    {
        public const string k_key = nameof(ChefStaffUnitData);

        public ChefStaffUnitData(float movespeed, string buffId, string spawnRoomId, string spawnPlacementId) : base(k_key, movespeed, buffId, spawnRoomId, spawnPlacementId)
        {
        }
    }
}
