namespace Miraren
{
    /// <summary>
    /// The cafe's fixed settings (the ids of its rooms and key decor slots); in Miraren, where the cafe and the
    /// shared files all see it.
    /// </summary>
    public partial class CoreGameSettings
    {
        static CoreGameSettings settings = new TravellersCafe.Template.CoreGameSettings();

        public string cafeRoomId = "CafeRoomData";
        public string bakeryRoomId = "BakeryRoomData";
        public string campRoomId = "CampRoomData";
        public string sanctuaryRoomId = "SanctuaryRoomData";
        public string cafeEntranceDecorSlotId = "CafeEntranceDecorSlotData";
        public string cafeEntrancePlacementId = "CafeEntrance_1";
        /// <summary>
        /// Acorns a recipe earns per second of its cook time, before the recipe perks.
        /// </summary>
        public float recipeAcornPerSec = 1f;
        /// <summary>
        /// The scripted guided tasks, offered in this order before any generated one.
        /// </summary>
        public TravellersCafe.Model.GuidedTask[] guidedTasks = new TravellersCafe.Model.GuidedTask[0];

        /// <summary>
        /// Shards a fairy of each rarity needs: [0] to unlock it, [lvl] from level lvl to the next.
        /// </summary>
        public int[] fairyShardsToNextLvlCommon => GetFairyShardsTable(TravellersCafe.Template.FairyUnitData.Rarity.Common);
        public int[] fairyShardsToNextLvlRare => GetFairyShardsTable(TravellersCafe.Template.FairyUnitData.Rarity.Rare);
        public int[] fairyShardsToNextLvlEpic => GetFairyShardsTable(TravellersCafe.Template.FairyUnitData.Rarity.Epic);

        int[] GetFairyShardsTable(TravellersCafe.Template.FairyUnitData.Rarity rarity)
        {
            int[] table = new int[GetFairyMaxLvl()];
            table[0] = GetFairyShardsToUnlock(rarity);
            for (int lvl = 1; lvl < table.Length; lvl++)
            {
                table[lvl] = GetFairyShardsToNextLevel(rarity, lvl);
            }
            return table;
        }

        public static CoreGameSettings GetSettings()
        {
            return settings;
        }
    }
}
