/*
 * Binds one row of the race set bonus grid: Initialize stores the game and view, then passes the
 * cell itself, with the event id, perk definition and active flag, to UIRaceSetBonusCellExt.
 */
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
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
    /// UIRaceSetBonusCellExt holds its logic.
    /// </summary>
    public partial class UIRaceSetBonusCell : EnhancedGridCell
    {
        public Color activeColor;
        public GameObject activePanel;
        public Color activeTextColor;
        public Image bgImage;
        public TMP_Text descText;
        public Color inactiveColor;
        public Color inactiveTextColor;
        public GameObject lockIcon;
        public GameObject unlockIcon;

        /// <summary>
        /// Written only by Initialize; before the first call both are null.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Can run again on the same cell; each call overwrites the stored game and view before the
        /// Ext call, so the Ext call always sees the values of the latest bind.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string eventId, RacePerkDef perkDef, bool isActive)
        {
            this.game = game;
            this.gameView = gameView;
            UIRaceSetBonusCellExt.Initialize(game, gameView, this, eventId, perkDef, isActive);
        }

    }
}
