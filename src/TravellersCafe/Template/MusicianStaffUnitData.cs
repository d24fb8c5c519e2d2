namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The musician's staff template; the summer guest's dialog names him by this class (its key is the template id).
    /// </summary>
    public class MusicianStaffUnitData : StaffUnitData
    {
        public const string k_key = nameof(MusicianStaffUnitData);

        public MusicianStaffUnitData(float movespeed, string buffId, string spawnRoomId, string spawnPlacementId) : base(k_key, movespeed, buffId, spawnRoomId, spawnPlacementId)
        {
        }
    }
}
