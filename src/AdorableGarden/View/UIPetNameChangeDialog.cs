/*
 * Rename dialog for a pet. The input field's changes and the confirm click are wired once in Awake
 * and go to UIPetNameChangeDialogExt, which also receives the pet on Initialize. The caller's
 * string callback is kept in OnNameChangeRequested, and the dialog follows pet renames from
 * Initialize until OnClose.
 */
using DG.Tweening;
using I2.Loc;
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
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetNameChangeDialogExt holds its logic.
    /// </summary>
    public class UIPetNameChangeDialog : UIOverlay
    {
        /// <summary>
        /// Public and reassigned by every Initialize, so only the latest caller's callback is kept.
        /// </summary>
        public Action<string> OnNameChangeRequested;
        public Pet Pet { get; private set; }
        public UIButton confirmButton;
        public TMP_InputField inputField;
        public TMP_Text warningText;

        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the input field running its changes and the
        /// confirm button its click.
        /// </summary>
        void Awake()
        {
            // Listeners are added in Awake, which Unity runs once per object, so opening the
            // dialog again through Initialize never adds a second input or click listener.
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).inputField.onValueChanged.AddListener(OnInputChanged);
            confirmButton.onClick.AddListener(OnConfirmButtonClick);
        }

        public void Initialize(GardenGame game, GardenGameView gameView, Pet pet, Action<string> onNameChangeRequested)
        {
            this.game = game;
            this.gameView = gameView;
            Pet = pet;
            OnNameChangeRequested = onNameChangeRequested;
            // Added with no removal first, so each Initialize needs a matching OnClose, or the
            // handler runs once for every extra call.
            game.ModelEventPetNameChanged += OnModelEventPetNameChanged;
            UIPetNameChangeDialogExt.Initialize(game, gameView, this, pet);
        }

        /// <summary>
        /// Closed, the dialog no longer hears the pets' renames.
        /// </summary>
        public override void OnClose() => game.ModelEventPetNameChanged -= OnModelEventPetNameChanged;

        public void OnInputChanged(string input) => UIPetNameChangeDialogExt.OnInputChanged(game, gameView, this, input);
        public void OnConfirmButtonClick() => UIPetNameChangeDialogExt.OnConfirmButtonClick(game, gameView, this);
        public void OnModelEventPetNameChanged(ModelEventPetNameChangedData eventData) => UIPetNameChangeDialogExt.OnModelEventPetNameChanged(game, gameView, this, eventData);
    }
}
