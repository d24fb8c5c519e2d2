/*
 * Runs the pet evolve ceremony overlay. It shows the pet, old and new tier names and an array of
 * evolution options, each with its own cost and confirm button, plus reroll, skip-hat and close
 * buttons. Initialize stores the game and view and subscribes to choice-changed and loot-rerolled
 * events until OnClose. Clicks, animation events, the close button and both model events forward
 * to UIPetEvolveCeremonyExt.
 */
using DG.Tweening;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.View;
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
    /// UIPetEvolveCeremonyExt holds its logic.
    /// </summary>
    public partial class UIPetEvolveCeremony : UIOverlay
    {
        /// <summary>
        /// One evolution choice: its reward icon, cost, selection highlight and confirm button.
        /// </summary>
        [Serializable]
        public class Option
        {
            /// <summary>
            /// The Serializable attribute lets Unity show and save these four fields for each
            /// element of uiOptions in the inspector.
            /// </summary>
            public SkyAssetSpriteRenderer icon;
            public UICostButton uiCost;
            public GameObject selectedPanel;
            public UICostButton confirmButton;
        }

        public Pet DisplayPet { get; set; }
        /// <summary>
        /// Delegates set from outside. Nothing in this class invokes them.
        /// </summary>
        public Action<int> OnOptionSelected;
        public Action OnSkipHatSelected;
        /// <summary>
        /// Starts at -1, which is below any valid index into uiOptions.
        /// </summary>
        public int SelectedOption { get; set; } = -1;
        public Animator anim;
        public Button closeButton;
        public UIPetInfo petInfo;
        public UICostButton rerollButton;
        public Button skipHatButton;
        public TMP_Text tierNameNewText;
        public TMP_Text tierNameOldText;
        public Option[] uiOptions;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Replaces the UIOverlay close button handler with the Ext version.
        /// </summary>
        public override void OnCloseButtonClick() => UIPetEvolveCeremonyExt.OnCloseButtonClick(game, gameView, this);
        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            // Remove-then-add keeps one handler per event, even if Initialize runs again on a
            // ceremony that was never closed.
            Subscribe(false);
            Subscribe(true);
            UIPetEvolveCeremonyExt.Initialize(game, gameView, this);
        }

        public override void OnClose()
        {
            Subscribe(false);
        }

        /// <summary>
        /// Follows (or stops following) the choice taken and the options rerolled while the ceremony is open.
        /// </summary>
        void Subscribe(bool isOn)
        {
            // Removals run every time, so Subscribe(true) twice leaves one handler each and
            // Subscribe(false) leaves none. Removing an unsubscribed handler does nothing.
            game.ModelEventPetChoiceChanged -= OnModelEventPetChoiceChanged;
            game.ModelEventPetLootChoiceRerolled -= OnModelEventPetLootChoiceRerolled;
            if (isOn)
            {
                game.ModelEventPetChoiceChanged += OnModelEventPetChoiceChanged;
                game.ModelEventPetLootChoiceRerolled += OnModelEventPetLootChoiceRerolled;
            }
        }

        /// <summary>
        /// Separate from OnClose, and it leaves the subscriptions as they are.
        /// </summary>
        public void OnUnload() => UIPetEvolveCeremonyExt.OnUnload(game, gameView, this);
        /// <summary>
        /// optionIndex is passed through without a range check here.
        /// </summary>
        public void OnOptionButtonClick(int optionIndex) => UIPetEvolveCeremonyExt.OnOptionButtonClick(game, gameView, this, optionIndex);
        public void OnSelectButtonClick() => UIPetEvolveCeremonyExt.OnSelectButtonClick(game, gameView, this);
        public void OnSkipHatButtonClick() => UIPetEvolveCeremonyExt.OnSkipHatButtonClick(game, gameView, this);
        public void OnRerollButtonClick() => UIPetEvolveCeremonyExt.OnRerollButtonClick(game, gameView, this);
        public void OnModelEventPetChoiceChanged(ModelEventPetChoiceChangedData eventData) => UIPetEvolveCeremonyExt.OnModelEventPetChoiceChanged(game, gameView, this, eventData);
        public void OnModelEventPetLootChoiceRerolled(ModelEventPetLootChoiceRerolledData eventData) => UIPetEvolveCeremonyExt.OnModelEventPetLootChoiceRerolled(game, gameView, this, eventData);
        /// <summary>
        /// Takes an event name, as an Animator animation event supplies, and passes it on
        /// unchanged.
        /// </summary>
        public void OnAnimEvent(string eventName) => UIPetEvolveCeremonyExt.OnAnimEvent(game, gameView, this, eventName);
    }
}
