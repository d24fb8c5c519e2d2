/*
 * Overlay that shows one pet, or only a template's details when ShowTemplateInfoOnly is set, with
 * buttons to equip the pet for the player or the partner, unequip it and rename it. Initialize
 * stores the template id, the flag and the pet as properties before it subscribes and before it
 * calls UIPetInfoViewExt.Initialize, so the Ext setup finds them already set. Three model events
 * (owned-pet updates, equipped-pet changes and renames) are followed from Initialize until
 * OnClose. Each handler and button forwards to the matching Ext method.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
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
    /// UIPetInfoViewExt holds its logic.
    /// </summary>
    public partial class UIPetInfoView : UIOverlay
    {
        public Pet Pet { get; set; }
        public bool ShowTemplateInfoOnly { get; set; }
        public string TemplateId { get; set; }
        public UIUnitInfo avatarIconPartner;
        public UIUnitInfo avatarIconRemove;
        public UIUnitInfo avatarIconYou;
        public GameObject buttonsPanel;
        public Button equipPartnerButton;
        public Button equipYouButton;
        public Button nameEditButton;
        public TMP_Text nameText;
        public UIPetInfo petInfo;
        public PetPropView propView;
        public Button unequipButton;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string petTemplateId, bool showTemplateInfoOnly, Pet pet)
        {
            this.game = game;
            this.gameView = gameView;
            TemplateId = petTemplateId;
            ShowTemplateInfoOnly = showTemplateInfoOnly;
            Pet = pet;
            Subscribe(false);
            Subscribe(true);
            UIPetInfoViewExt.Initialize(game, gameView, this, petTemplateId, showTemplateInfoOnly, pet);
        }

        public override void OnClose()
        {
            // Closing only unsubscribes. The properties keep their values until the next
            // Initialize overwrites them.
            Subscribe(false);
        }

        void Subscribe(bool isOn)
        {
            // Always removes all three handlers first, so calling Subscribe(true) twice in a row
            // still leaves one of each, and Subscribe(false) is the removal alone. game must
            // already be set, because nothing here checks it for null.
            game.ModelEventOwnedPetUpdated -= OnModelEventOwnedPetUpdated;
            game.ModelEventEquippedPetChanged -= OnModelEventEquippedPetChanged;
            game.ModelEventPetNameChanged -= OnModelEventPetNameChanged;
            if (isOn)
            {
                game.ModelEventOwnedPetUpdated += OnModelEventOwnedPetUpdated;
                game.ModelEventEquippedPetChanged += OnModelEventEquippedPetChanged;
                game.ModelEventPetNameChanged += OnModelEventPetNameChanged;
            }
        }

        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIPetInfoViewExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        public void OnModelEventEquippedPetChanged(ModelEventEquippedPetChangedData eventData) => UIPetInfoViewExt.OnModelEventEquippedPetChanged(game, gameView, this, eventData);
        public void OnModelEventPetNameChanged(ModelEventPetNameChangedData eventData) => UIPetInfoViewExt.OnModelEventPetNameChanged(game, gameView, this, eventData);
        /// <summary>
        /// The four buttons pass no arguments, so the Ext side works from the Pet and TemplateId
        /// stored on this view.
        /// </summary>
        public void OnEquipYouButtonClick() => UIPetInfoViewExt.OnEquipYouButtonClick(game, gameView, this);
        public void OnEquipPartnerButtonClick() => UIPetInfoViewExt.OnEquipPartnerButtonClick(game, gameView, this);
        public void OnUnequipButtonClick() => UIPetInfoViewExt.OnUnequipButtonClick(game, gameView, this);
        public void OnNameEditButtonClick() => UIPetInfoViewExt.OnNameEditButtonClick(game, gameView, this);
    }
}
