/*
 * Runs the pet adoption and equip dialog, with panels for adopting, the adopted result, equipping
 * and choosing an avatar. Initialize stores the game and view, subscribes to pet-adopted and
 * equipped-pet-changed events, and passes the dialog to UIPetAdoptAndEquipDialogExt. OnClose
 * unsubscribes. Button clicks, the screen press, unload and both model events forward to the Ext
 * with the stored game and view.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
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
    /// UIPetAdoptAndEquipDialogExt holds its logic.
    /// </summary>
    public partial class UIPetAdoptAndEquipDialog : UIOverlay
    {
        public GameObject adoptPanel;
        public GameObject adoptedPanel;
        public UIUnitInfo avatarInfo0;
        public UIUnitInfo avatarInfo1;
        public GameObject chooseAvatarPanel;
        public GameObject equipPanel;
        /// <summary>
        /// Delegates set and invoked outside this class. onEquipRequested carries an int argument.
        /// </summary>
        public Action onAdoptRequested;
        public Action<int> onEquipRequested;
        public Animator petAnim;
        public UIPetInfo petInfo;
        public UIPetInfo petInfo0;
        public UIPetInfo petInfo1;
        public TextTyper textTyper;
        public GameObject vfxAdopted;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Removing before adding means a repeated Initialize still leaves one handler per
            // event.
            Subscribe(false);
            Subscribe(true);
            // Subscribed before the Ext call, so events raised during it already reach the
            // handlers.
            UIPetAdoptAndEquipDialogExt.Initialize(game, gameView, this);
        }

        public override void OnClose()
        {
            // Leaves both handlers off, so the closed dialog gets no further pet events from this
            // game.
            Subscribe(false);
        }

        /// <summary>
        /// Follows (or stops following) the adoption and equip the dialog waits for while it is open.
        /// </summary>
        void Subscribe(bool isOn)
        {
            // Both removals always run, and removing an unsubscribed handler does nothing. So
            // Subscribe(true) twice leaves exactly one of each handler, and Subscribe(false)
            // leaves none.
            game.ModelEventPetAdopted -= OnModelEventPetAdopted;
            game.ModelEventEquippedPetChanged -= OnModelEventEquippedPetChanged;
            if (isOn)
            {
                game.ModelEventPetAdopted += OnModelEventPetAdopted;
                game.ModelEventEquippedPetChanged += OnModelEventEquippedPetChanged;
            }
        }

        /// <summary>
        /// Separate from OnClose, and it does not unsubscribe.
        /// </summary>
        public void OnUnload() => UIPetAdoptAndEquipDialogExt.OnUnload(game, gameView, this);
        public void OnScreenButtonPress() => UIPetAdoptAndEquipDialogExt.OnScreenButtonPress(game, gameView, this);
        public void OnAdoptButtonClick() => UIPetAdoptAndEquipDialogExt.OnAdoptButtonClick(game, gameView, this);
        public void OnModelEventPetAdopted(ModelEventPetAdoptedData eventData) => UIPetAdoptAndEquipDialogExt.OnModelEventPetAdopted(game, gameView, this, eventData);
        public void OnEquipButtonClick() => UIPetAdoptAndEquipDialogExt.OnEquipButtonClick(game, gameView, this);
        public void OnNotEquipButtonClick() => UIPetAdoptAndEquipDialogExt.OnNotEquipButtonClick(game, gameView, this);
        public void OnAvatar0ButtonClick() => UIPetAdoptAndEquipDialogExt.OnAvatar0ButtonClick(game, gameView, this);
        public void OnAvatar1ButtonClick() => UIPetAdoptAndEquipDialogExt.OnAvatar1ButtonClick(game, gameView, this);
        public void OnModelEventEquippedPetChanged(ModelEventEquippedPetChangedData eventData) => UIPetAdoptAndEquipDialogExt.OnModelEventEquippedPetChanged(game, gameView, this, eventData);
    }
}
