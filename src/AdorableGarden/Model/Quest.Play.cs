/*
 * Lets a quest fetch its icon sprite and description by passing itself to QuestExt.
 */
namespace Miraren.AdorableGarden.Model
{
    public abstract partial class Quest
    {
        public SkyAssetSprite GetIconSprite() => QuestExt.GetIconSprite(this);
        public StringParamLoc GetDescription() => QuestExt.GetDescription(this);
    }
}
