using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassHudButton; BattlePassHudButtonExt holds its logic.
    /// </summary>
    public class BattlePassHudButton : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => BattlePassHudButtonExt.OnUpdateFourFPS(game, gameView, this);

        public void OnButtonClick() => BattlePassHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
