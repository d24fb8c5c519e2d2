using System.Collections.Generic;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class FeaturedOutfitScroller
    {
        /// <summary>
        /// True when the outfits are shown as templates (what a loot box can give), not as the
        /// player's own.
        /// </summary>
        public bool IsShowTemplateOnly;

        public void Initialize(BaseGame game, BaseGameView gameView, IEnumerable<string> outfitIds, bool isShowTemplateOnly)
        {
            IsShowTemplateOnly = isShowTemplateOnly;
            Initialize(game, gameView, new List<string>(outfitIds));
        }
    }
}
