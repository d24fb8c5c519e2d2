/*
 * Banner for level-up results, with a major and a minor panel, each having its own animator and
 * coroutine handle. OnInitialize stores the game and view, and the floor level-up and floor perk
 * level-up events are forwarded to UIUpgradeResultExt.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The banner that shows what a floor level-up or perk changed.
    /// </summary>
    public class UIUpgradeResult : MonoBehaviour
    {
        public GameObject majorPanel;
        public TMP_Text majorText;
        public Animator majorAnim;
        public GameObject minorPanel;
        public TMP_Text minorDescText;
        public TMP_Text minorOldValText;
        public TMP_Text minorNewValText;
        public Animator minorAnim;
        /// <summary>
        /// Public handles, one per panel; they are null until something stores a coroutine in them.
        /// </summary>
        public Coroutine MajorCoroutine;
        public Coroutine MinorCoroutine;
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Must run before either event arrives, since both handlers pass the stored game and view.
        /// </summary>
        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIUpgradeResultExt.OnInitialize(game, gameView, this);
        }

        public void OnModelEventFloorLvlUp(ModelEventFloorLvlUpData eventData) => UIUpgradeResultExt.OnModelEventFloorLvlUp(game, gameView, this, eventData);
        public void OnModelEventFloorPerkLvlUp(ModelEventFloorPerkLvlUpData eventData) => UIUpgradeResultExt.OnModelEventFloorPerkLvlUp(game, gameView, this, eventData);
    }
}
