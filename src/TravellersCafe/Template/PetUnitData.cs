namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// A pet's template: the room it lives in, how it moves there and the bonus it brings.
    /// </summary>
    public class PetUnitData : UnitData
    {
        public enum PetMoveMode
        {
            Walk,
            Swim,
        }

        public string roomId;
        public PetMoveMode moveMode;
        public LootData.Chest bonus;

        public PetUnitData(string templateId, float movespeed, string buffId, string roomId, PetMoveMode moveMode) : base(templateId, movespeed, false, buffId)
        {
            this.roomId = roomId;
            this.moveMode = moveMode;
        }

        public static PetUnitData GetById(string templateId)
        {
            return GetUnitById(templateId) as PetUnitData;
        }
    }

    /// <summary>
    /// A pet that stays only while its timed unlock lasts.
    /// </summary>
    public class TimeLimitedPetUnitData : PetUnitData
    {
        public TimeLimitedPetUnitData(string templateId, float movespeed, string buffId, string roomId, PetMoveMode moveMode) : base(templateId, movespeed, buffId, roomId, moveMode)
        {
        }
    }
}
