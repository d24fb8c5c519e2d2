/*
 * A set cell for a race. Initialize stores the game and view, runs the base StoreItemSetCell setup
 * with the offer set, and only then calls StoreItemRaceSetCellExt. The race-specific parts are
 * therefore set up on top of an already built common cell.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using Miraren.AdorableGarden.AI;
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
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemRaceSetCellExt holds its logic: the race's set of offers, one child cell each
    /// (StoreItemSetCell), under the race's header, art and guaranteed-box progress bar.
    /// </summary>
    public partial class StoreItemRaceSetCell : StoreItemSetCell
    {
        public SkyAssetSpriteRenderer CharacterL;
        public SkyAssetSpriteRenderer CharacterR;
        public StoreItemInfo ChestInfoList;
        public TMP_Text HeaderLabel;
        public SkyAssetSpriteRenderer[] OpenBoxSpritesList;
        public StoreItemRaceGuaranteedBoxProgressbar ProgressbarView;

        /// <summary>
        /// This class's own copies, separate from any fields the base set cell keeps.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Declared with new, so it hides rather than overrides the base Initialize; a call through
        /// a StoreItemSetCell reference runs only the base setup.
        /// </summary>
        public new void Initialize(BaseGame game, BaseGameView gameView, SkySpecialOfferSetBase offerSet)
        {
            this.game = game;
            this.gameView = gameView;
            base.Initialize(game, gameView, offerSet);
            StoreItemRaceSetCellExt.Initialize(game, gameView, this, offerSet);
        }

    }
}
