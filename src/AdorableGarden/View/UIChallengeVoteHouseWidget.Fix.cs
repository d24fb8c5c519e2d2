using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeVoteHouseWidget
    {
        /// <summary>
        /// The vote view's form: it hands over its own game and view.
        /// </summary>
        public void PlayRevealAnimation(HouseGame game, HouseGameView gameView, bool isVoted) => UIChallengeVoteHouseWidgetExt.PlayRevealAnimation(game, gameView, this, isVoted);
    }
}
