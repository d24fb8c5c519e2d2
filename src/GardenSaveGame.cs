using Miraren.AdorableGarden.Model;

namespace Miraren
{
    public partial class PlayerData
    {
        public GardenSaveGame gardenSave = new GardenSaveGame();
    }

    /// <summary>
    /// The garden part of the save: the quest progress (the cross-promo ads wait for a quest count).
    /// </summary>
    public partial class GardenSaveGame
    {
        public QuestManager questManager = new QuestManager();
    }
}
