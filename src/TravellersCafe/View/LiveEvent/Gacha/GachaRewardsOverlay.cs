using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;

namespace Miraren.TravellersCafe.View.LiveEvent.Gacha
{
    /// <summary>
    /// The collection screen of a gacha event: every reward it can give.
    /// </summary>
    public class GachaRewardsOverlay : UIOverlay
    {
        public GachaRewardsScroller scroller;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public LiveEventSeasonData SeasonData { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: the rewards' scroller is made here.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);

        public void Initialize(CoreGame game, CoreGameView gameView, LiveEventSeasonData seasonData)
        {
            Game = game;
            GameView = gameView;
            SeasonData = seasonData;
            OnInitialize(seasonData);
        }

        public void OnInitialize(LiveEventSeasonData seasonData) => GachaRewardsOverlayController.OnInitialize(Game, GameView, this, seasonData);
    }
}
