using System.Collections.Generic;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A staff member's template: where it works (room and spawn placement), what hiring it costs and
    /// requires, and the bonus it gives at each level.
    /// </summary>
    public partial class StaffUnitData : SpecialUnitData
    {
        public const string ACCOUNTANT_ID = "AccountantStaffUnitData";

        public string name;
        public string spawnRoomId;
        public string spawnPlacementId;
        public LootData.Chest unlockCost;
        /// <summary>
        /// The bonuses at each level, indexed by level minus one.
        /// </summary>
        public List<LootData.Chest[]> bonusesByLvl = new List<LootData.Chest[]>();

        public StaffUnitData(string templateId, float movespeed, string buffId, string spawnRoomId, string spawnPlacementId) : base(templateId, movespeed, buffId)
        {
            name = templateId;
            this.spawnRoomId = spawnRoomId;
            this.spawnPlacementId = spawnPlacementId;
        }

        /// <summary>
        /// The bonuses at lvl (the last level's past the end; none for a staff without bonuses).
        /// </summary>
        public LootData.Chest[] GetBonusAtLvl(int lvl)
        {
            if (bonusesByLvl.Count == 0)
            {
                return new LootData.Chest[0];
            }
            return bonusesByLvl[UnityEngine.Mathf.Clamp(lvl - 1, 0, bonusesByLvl.Count - 1)];
        }
    }
}
