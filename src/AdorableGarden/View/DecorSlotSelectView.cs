/*
 * Runs the overlay where the player picks a decor for one yard slot from a row of loot choice
 * views. Initialize records the slot id on the view and hands the secondary choices to
 * DecorSlotSelectViewExt. The overlay's open and close hooks also go to the Ext code, so setup,
 * showing and teardown all live there.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// DecorSlotSelectView; DecorSlotSelectViewExt holds its logic.
    /// </summary>
    public partial class DecorSlotSelectView : UIOverlay
    {
        public DecorLootChoiceView[] lootChoiceViews;
        /// <summary>
        /// Settable from outside, but Initialize overwrites it with the id it is given.
        /// </summary>
        public string DecorSlotId { get; set; }
        YardGame game;
        YardGameView gameView;
        public void Initialize(YardGame game, YardGameView gameView, string decorSlotId, LootChoice[] secondaryChoices)
        {
            this.game = game;
            this.gameView = gameView;
            // The id is stored before the Ext setup, so the Ext code can read it from the view as
            // well as from its own parameter.
            DecorSlotId = decorSlotId;
            // The secondary choices are not kept on this view; only the Ext code sees them.
            DecorSlotSelectViewExt.Initialize(game, gameView, this, decorSlotId, secondaryChoices);
        }

        public override void OnOpen() => DecorSlotSelectViewExt.OnOpen(game, gameView, this);
        public override void OnClose() => DecorSlotSelectViewExt.OnClose(game, gameView, this);
    }
}
