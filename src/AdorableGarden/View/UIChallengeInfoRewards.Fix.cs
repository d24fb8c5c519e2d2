using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeInfoRewards
    {
        /// <summary>
        /// Shows the rewards of one challenge on its own, outside a UIChallengeInfo panel (the
        /// result view's reward list).
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeEventDef eventDef, HouseChallengeDef challengeDef)
        {
            ChallengeDef = challengeDef;
            OnInitialize(game, gameView);
        }
    }
}
