/*
 * Stores the game, lets SkinInfoGoToButtonController set up the button for a skin id, and forwards
 * clicks to it with Game, GameView and the button itself.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Goes to where a skin can be got (SkinInfo part).
    /// </summary>
    public class SkinInfoGoToButton : MonoBehaviour
    {
        public string TemplateId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGame game, string skinId)
        {
            Game = game;
            SkinInfoGoToButtonController.OnInitialize(game, this, skinId);
        }

        public void OnButtonClick() => SkinInfoGoToButtonController.OnButtonClick(Game, GameView, this);
    }
}
