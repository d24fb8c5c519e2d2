using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIRaceLeaderboardViewExt holds its logic.
    /// </summary>
    public class UIRaceLeaderboardView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, dbLeaderboardEntry<Avatar>[] leaderboardEntries)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceLeaderboardViewExt.Initialize(game, gameView, this, eventId, leaderboardEntries);
        }

    }
}
