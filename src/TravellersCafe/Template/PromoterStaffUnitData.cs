namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The promoter's staff template; the stories name the promoter by this class (its key is the template id).
    /// </summary>
    public class PromoterStaffUnitData : StaffUnitData
    {
        public const string k_key = nameof(PromoterStaffUnitData);

        public PromoterStaffUnitData(float movespeed, string buffId, string spawnRoomId, string spawnPlacementId) : base(k_key, movespeed, buffId, spawnRoomId, spawnPlacementId)
        {
        }
    }
}
