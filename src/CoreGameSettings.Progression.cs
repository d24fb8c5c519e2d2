/*
 * Adds the camp lodge decor slot id to the game settings.
 */
namespace Miraren
{
    public partial class CoreGameSettings
    {
        public string campLodgeDecorSlotId = "CampLodgeDecorSlotData";
    }
}
