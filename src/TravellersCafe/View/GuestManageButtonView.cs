/*
 * Holds the guest list button together with the game and game view it was given. Initialize only
 * stores them and takes the view first, unlike most sibling views.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD's guest list button.
    /// </summary>
    public class GuestManageButtonView : MonoBehaviour
    {
        public UIButton button;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView, CoreGame game)
        {
            GameView = gameView;
            Game = game;
        }
    }
}
