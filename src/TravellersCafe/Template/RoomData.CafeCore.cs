namespace Miraren.TravellersCafe.Template
{
    public partial class RoomData
    {
        /// <summary>
        /// What unlocking the room charges (besides its unlockRequirement, which it only asks for); null for none.
        /// </summary>
        public LootData.Chest[] unlockCosts;

        /// <summary>
        /// The room's picture in the guided tasks.
        /// </summary>
        public SkyAssetPrefab roomThumbnailPrefab;

        /// <summary>
        /// The id of the room that holds the decor slot, or null.
        /// </summary>
        public static string GetRoomIdByDecorSlotId(string decorSlotId)
        {
            foreach (RoomData room in GetAll())
            {
                if (room.decorSlotTemplateIds.Contains(decorSlotId))
                {
                    return room.templateId;
                }
            }
            return null;
        }
    }
}
