/*
 * Shows one heart level in the heart-level grid. Initialize records the level and passes the max,
 * current and cell level to HeartLvlCellExt, which sets up the cell. Two serializable helper types
 * pair renderers and graphics with their locked and unlocked looks, so the Ext code can switch a
 * whole group between the two states.
 */
using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One heart level in the heart-level grid: its perk and whether it is unlocked.
    /// </summary>
    public partial class HeartLvlCell : EnhancedGridCell
    {
        /// <summary>
        /// Serializable lets these pairs be set up in the Unity inspector. Each pairs one renderer
        /// with the sprite to use when locked and when unlocked.
        /// </summary>
        [Serializable]
        public class RendererSprites
        {
            public SkyAssetSpriteRenderer rndr;
            public SkyAssetSprite lockedSprite;
            public SkyAssetSprite unlockedSprite;
        }

        /// <summary>
        /// Each entry applies one color to a group of graphics. lockedColor is used when the level
        /// is locked and unlockedColor once it is unlocked.
        /// </summary>
        [Serializable]
        public class GraphicsColors
        {
            public Graphic[] graphics;
            public Color lockedColor;
            public Color unlockedColor;
        }

        public GameObject barTop;
        public GameObject barBot;
        public GameObject unlockedPanel;
        public TMP_Text heartLvlText;
        public TMP_Text perkLvlText;
        public TMP_Text perkValChangeText;
        public TMP_Text perkDescText;
        public SkyAssetSpriteRenderer iconRndr;
        public Animator unlockAnim;
        public RendererSprites[] rndrsToChange;
        public GraphicsColors[] graphicsToChangeColor;
        public int HeartLvl;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// curHeartLvl is compared with heartLvl to tell whether this cell is unlocked. maxHeartLvl
        /// marks the top of the range.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, int maxHeartLvl, int curHeartLvl, int heartLvl)
        {
            this.game = game;
            this.gameView = gameView;
            // HeartLvl is kept on the cell because the parameterless Refresh needs to know which
            // level the cell shows.
            HeartLvl = heartLvl;
            HeartLvlCellExt.Initialize(game, gameView, this, maxHeartLvl, curHeartLvl, heartLvl);
        }

        public void Refresh() => HeartLvlCellExt.Refresh(game, gameView, this);
    }
}
