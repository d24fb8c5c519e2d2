namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The icebreaker's staff template; the camp and treasure tutorials name her by this class (its key is the template id).
    /// </summary>
    public class IcebreakerStaffUnitData : StaffUnitData
    {
        public const string k_key = nameof(IcebreakerStaffUnitData);

        public IcebreakerStaffUnitData(float movespeed, string buffId, string spawnRoomId, string spawnPlacementId) : base(k_key, movespeed, buffId, spawnRoomId, spawnPlacementId)
        {
        }
    }
}
