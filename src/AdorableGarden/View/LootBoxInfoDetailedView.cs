using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Detailed loot box screen: name, roll count, guarantee text, icon, and the odds and shard
    /// count lists of the box (LootBoxInfoDetailedViewExt).
    /// </summary>
    public class LootBoxInfoDetailedView : UIOverlay
    {
        public TMP_Text nameText;
        public TMP_Text itemCountText;
        public TMP_Text featuredShardDescText;
        public UIAnchor anchorIcon;
        public LootBoxChanceScroller outfitScroller;
        public LootBoxShardCountScroller shardCountScroller;

        public void Initialize(BaseGame game, BaseGameView gameView, string lootboxTemplateId) => LootBoxInfoDetailedViewExt.Initialize(game, gameView, this, lootboxTemplateId);
    }
}
