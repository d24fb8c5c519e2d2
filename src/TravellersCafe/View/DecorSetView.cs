using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class DecorSetView : MonoBehaviour
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, string decorSetId, bool showUnlockedIocn)
        {
            Game = game;
            GameView = gameView;
            DecorSetViewController.OnInitialize(game, gameView, this, decorSetId, showUnlockedIocn);
        }

        public void OnUnload() => DecorSetViewController.OnUnload(this);
    }
}
