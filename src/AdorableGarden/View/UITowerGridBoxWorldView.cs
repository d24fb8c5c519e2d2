/*
 * The world-space body of a grid box. It links back to its UI box view and the tower view, lets
 * UITowerGridBoxWorldViewExt set it up from the coordinate and flags, and drives its Animator: by
 * state name for the clips and by trigger for highlights.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGridBoxWorldViewExt holds its logic.
    /// </summary>
    public partial class UITowerGridBoxWorldView : MonoBehaviour
    {
        /// <summary>
        /// Animator states of a box; PlayAnimation plays the state of the same name.
        /// </summary>
        public enum AnimationClips
        {
            /// <summary>
            /// Renaming a member without renaming the Animator state makes PlayAnimation request a
            /// state that does not exist.
            /// </summary>
            IDLE,
            INACTIVE,
            EXPLODE,
        }

        public SpriteSelector BoxSpriteSelector;
        public UITowerGridBoxView BoxView { get; private set; }
        public FollowObject FollowObject;
        public SpriteSelector HoleSpriteSelector;
        public GameObject QuestionmarkGroup;
        public SortingGroup SortingGroup;
        public UITowerGameView TowerView { get; private set; }

        BaseGame game;
        BaseGameView gameView;

        public Animator animator;

        public void Initialize(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridBoxView boxView, Vector2Int coord, bool isFancy, bool isRevealed)
        {
            // The back-references are set before the Ext call, so they are available during setup.
            TowerView = towerView;
            BoxView = boxView;
            this.game = game;
            this.gameView = gameView;
            UITowerGridBoxWorldViewExt.Initialize(game, gameView, this, coord, isFancy, isRevealed);
        }

        /// <summary>
        /// ToString gives the member name, so EXPLODE plays the state named "EXPLODE".
        /// </summary>
        public void PlayAnimation(AnimationClips clip) => animator.Play(clip.ToString());

        /// <summary>
        /// The trigger name comes from the caller unchanged; nothing here checks that the animator
        /// has it.
        /// </summary>
        public void PlayHighlight(string trigger) => animator.SetTrigger(trigger);

    }
}
