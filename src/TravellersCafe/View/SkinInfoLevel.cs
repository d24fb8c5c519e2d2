using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class SkinInfoLevel : MonoBehaviour
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, string skinTemplateId)
        {
            Game = game;
            GameView = gameView;
            SkinInfoLevelController.OnInitialize(game, gameView, this, skinTemplateId);
        }

        public void SetShardCount(int shardCount, bool instant = true) => SkinInfoLevelController.SetShardCount(Game, GameView, this, shardCount, instant);
    }
}
