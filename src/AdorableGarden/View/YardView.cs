/*
 * Stores the yard's game and game view, then hands every operation to the static YardViewExt
 * methods, passing the game, game view and this view along with any argument. OnInitialize must
 * run before any other member, because only it sets the two fields that the other calls forward;
 * called earlier, they pass null.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// YardView; YardViewExt holds its logic.
    /// </summary>
    public partial class YardView : RoomView
    {
        public Dictionary<string, DecorSlotView> DecorSlotViews { get; set; }
        /// <summary>
        /// The level-up effects played over a slot's decor.
        /// </summary>
        public UIObjectPool vfxDecorLevelUpPool;
        /// <summary>
        /// Set only in OnInitialize and passed unchanged to every YardViewExt call, along with
        /// gameView.
        /// </summary>
        YardGame game;
        YardGameView gameView;
        public void OnInitialize(YardGame game, YardGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            YardViewExt.OnInitialize(game, gameView, this);
        }

        public void OnPostInitialize() => YardViewExt.OnPostInitialize(game, gameView, this);
        public DecorSlotView CreateDecorSlotView(string decorSlotId) => YardViewExt.CreateDecorSlotView(game, gameView, this, decorSlotId);
        public DecorSlotView UpdateDecorSlotView(string decorSlotId) => YardViewExt.UpdateDecorSlotView(game, gameView, this, decorSlotId);
        public DecorSlotView GetDecorSlotView(string decorSlotId) => YardViewExt.GetDecorSlotView(game, gameView, this, decorSlotId);
        public void OnModelEventDecorUpdated(ModelEventDecorUpdatedData eventData) => YardViewExt.OnModelEventDecorUpdated(game, gameView, this, eventData);

        /// <summary>
        /// A second public entry point that runs the same code as OnPostInitialize.
        /// </summary>
        public void PostInitialize() => OnPostInitialize();
    }
}
