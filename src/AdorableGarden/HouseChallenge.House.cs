using System.Linq;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// A challenge house's rewards (for submitting, and for a four or five star rating) and its
    /// required tag.
    /// </summary>
    public partial class HouseChallengeDef
    {
        public LootChest rewardSubmit;
        public LootChest[] rewardFourStar = new LootChest[0];
        public LootChest[] rewardFiveStar = new LootChest[0];

        /// <summary>
        /// The decor tag the house must use (the first requirement), or null when it has none.
        /// </summary>
        public LootChest GetRequiredTag()
        {
            return hDecorReq?.FirstOrDefault();
        }

        public HouseDecorTags GetRequiredTagType() => ViewChallengeUtil.GetRequiredTagType(this);
    }
}
