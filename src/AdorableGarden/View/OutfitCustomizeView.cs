/*
 * Wires up the outfit customize screen. Initialize stores the game and game view, binds the four
 * outfit and pet model events (plus the rename event when the game is a GardenGame), then hands
 * setup to OutfitCustomizeViewExt. Every handler, and Unity's per-frame Update, forwards to a
 * static method on OutfitCustomizeViewExt with the stored game, game view and this view, so
 * Initialize must run before any of them. OnClose unbinds the same events, so a closed screen
 * stops receiving model changes.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The outfit screen: both avatars in the dressing room, the outfit grids by slot and the
    /// name change. Slots changed by model events are refreshed while the view is in front.
    /// </summary>
    public partial class OutfitCustomizeView : UIOverlay
    {
        public OutfitDressingRoomView dressingRoom;
        public OutfitTabWidget outfitTabWidget;
        public UINameChangeView nameChangeView;
        /// <summary>
        /// Slots marked for refresh; a HashSet keeps only one entry for a slot that is added twice.
        /// </summary>
        public HashSet<GearSlot> DirtySlots = new HashSet<GearSlot>();
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Unbinding before binding lets Initialize run again on a reused view without leaving
            // any handler bound twice.
            Subscribe(false);
            Subscribe(true);
            OutfitCustomizeViewExt.Initialize(game, gameView, this);
        }

        public override void OnClose()
        {
            // After this the model events no longer reach the view or its Ext logic.
            Subscribe(false);
        }

        /// <summary>
        /// Every handler is removed first and added back only when isOn is true. A C# event ignores
        /// the removal of a handler it does not hold, so Subscribe(false) works at any time and
        /// Subscribe(true) leaves one binding per event.
        /// </summary>
        void Subscribe(bool isOn)
        {
            game.ModelEventOutfitEquipped -= OnModelEventOutfitEquipped;
            game.ModelEventEquippedPetChanged -= OnModelEventEquippedPetChanged;
            game.ModelEventOutfitLvl -= OnModelEventOutfitLvl;
            game.ModelEventOutfitShardCountChanged -= OnModelEventOutfitShardCountChanged;
            if (isOn)
            {
                game.ModelEventOutfitEquipped += OnModelEventOutfitEquipped;
                game.ModelEventEquippedPetChanged += OnModelEventEquippedPetChanged;
                game.ModelEventOutfitLvl += OnModelEventOutfitLvl;
                game.ModelEventOutfitShardCountChanged += OnModelEventOutfitShardCountChanged;
            }
            // The name row shows the name a rename gives.
            if (game is GardenGame gardenGame)
            {
                gardenGame.ModelEventNameChanged -= nameChangeView.OnModelEventNameChanged;
                if (isOn)
                    gardenGame.ModelEventNameChanged += nameChangeView.OnModelEventNameChanged;
            }
        }

        void Update()
        {
            // Unity can call Update before Initialize has set game, and this check skips the
            // forward until then.
            if (game != null)
            {
                OnUpdate(Time.deltaTime);
            }
        }

        /// <summary>
        /// These forwards pass the stored game and gameView, which are null until Initialize has
        /// run.
        /// </summary>
        public void OnUpdate(float deltaTime) => OutfitCustomizeViewExt.OnUpdate(game, gameView, this, deltaTime);
        public void OnModelEventOutfitEquipped(ModelEventOutfitEquippedData eventData) => OutfitCustomizeViewExt.OnModelEventOutfitEquipped(game, gameView, this, eventData);
        public void OnModelEventEquippedPetChanged(ModelEventEquippedPetChangedData eventData) => OutfitCustomizeViewExt.OnModelEventEquippedPetChanged(game, gameView, this, eventData);
        public void OnModelEventOutfitLvl(ModelEventOutfitLvlData eventData) => OutfitCustomizeViewExt.OnModelEventOutfitLvl(game, gameView, this, eventData);
        public void OnModelEventOutfitShardCountChanged(ModelEventOutfitShardCountChangedData eventData) => OutfitCustomizeViewExt.OnModelEventOutfitShardCountChanged(game, gameView, this, eventData);
        public void OnAvatarOutfitSlotClick(int avatarIndex, GearSlot outfitSlot) => OutfitCustomizeViewExt.OnAvatarOutfitSlotClick(game, gameView, this, avatarIndex, outfitSlot);
        public void OnOutfitTabClick(int tabIndex) => OutfitCustomizeViewExt.OnOutfitTabClick(game, gameView, this, tabIndex);
    }
}
