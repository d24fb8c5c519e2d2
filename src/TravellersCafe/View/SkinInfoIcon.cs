/*
 * Exposes three anchors (full image, animated full image and portrait) and lets
 * SkinInfoIconController fill them for the skin template id given to Initialize. It keeps only the
 * game.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A skin's icon, still or animated (SkinInfo part).
    /// </summary>
    public class SkinInfoIcon : MonoBehaviour
    {
        public UIAnchor anchorFullImage;
        public UIAnchor anchorFullImageAnimated;
        public UIAnchor anchorPortrait;

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string skinTemplateId)
        {
            Game = game;
            SkinInfoIconController.OnInitialize(game, this, skinTemplateId);
        }
    }
}
