/*
 * Puts an avatar into a UI icon. It stores the game and view, then gives the avatar to
 * UIAvatarIconExt, which draws it under iconAnchor.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// An avatar rendered into a UI icon.
    /// </summary>
    public class UIAvatarIcon : MonoBehaviour
    {
        public UIAnchor iconAnchor;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, Avatar avatar)
        {
            this.game = game;
            this.gameView = gameView;
            UIAvatarIconExt.Initialize(game, gameView, this, avatar);
        }
    }
}
