/*
 * Forwards a quest to QuestExt.GetDescription to get its localized description.
 */
namespace Miraren.TravellersCafe.Model
{
    public partial class Quest
    {
        public StringParamLoc GetDescription() => QuestExt.GetDescription(this);
    }
}
