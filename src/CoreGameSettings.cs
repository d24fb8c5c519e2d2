namespace Miraren
{
    /// <summary>
    /// The cafe's fixed settings (the ids of its rooms and key decor slots); in Miraren, where the cafe and the
    /// shared files all see it.
    /// </summary>
    public partial class CoreGameSettings
    {
        static CoreGameSettings settings = new CoreGameSettings();

        public string cafeRoomId = "CafeRoomData";
        public string bakeryRoomId = "BakeryRoomData";
        public string campRoomId = "CampRoomData";
        public string sanctuaryRoomId = "SanctuaryRoomData";
        public string cafeEntranceDecorSlotId = "CafeEntranceDecorSlotData";
        public string cafeEntrancePlacementId = "CafeEntrance_1";

        public static CoreGameSettings GetSettings()
        {
            return settings;
        }
    }
}
