/*
 * A button that goes to a built decor. Initialize stores the game and hands the decor template id
 * to DecorInfoGoToButtonController, and a tap goes to the same controller with the stored Game and
 * GameView.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Goes to where a decor is built (DecorInfo part).
    /// </summary>
    public class DecorInfoGoToButton : MonoBehaviour
    {
        public UIButton button;

        public string TemplateId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, string decorTemplateId)
        {
            Game = game;
            DecorInfoGoToButtonController.OnInitialize(game, this, decorTemplateId);
        }

        public void OnButtonClick() => DecorInfoGoToButtonController.OnButtonClick(Game, GameView, this);
    }
}
