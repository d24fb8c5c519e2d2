/*
 * Drives the pet evolution ceremony overlay: it opens the prefab in the overlay sub view, shows
 * the old and new tier names, and builds one option card per entry of
 * petEventManager.petEvoChoices with its icon and cost. The pick in progress lives in
 * SelectedOption, where -1 means none, and each pick is applied to a preview pet in DisplayPet
 * that petInfo redraws. Confirming a pick, skipping the hat or rerolling goes through cost checks
 * and optional confirmation popups before invoking the ceremony's callbacks or the view's reroll
 * event. Model and animation events close the overlay, clear the selection, rebuild the preview or
 * rebuild the options.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetEvolveCeremonyExt
    {
        // ============================
        // Open methods
        // ============================

        public static UIPetEvolveCeremony OpenCeremony(GardenGame game, GardenGameView gameView)
        {
            // show overlay
            var assetPrefab = new SkyAssetPrefab(AssetLoadType.Addressable,
                "event/pet/incubator/prefabs", "UIPetEvolveCeremony");
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var ceremony = overlaySubView.Create<UIPetEvolveCeremony>(assetPrefab);
            // Initialize runs before Open so the overlay is filled in before it shows.
            ceremony.Initialize(game, gameView);
            overlaySubView.Open(ceremony);
            return ceremony;
        }

        public static void OnCloseButtonClick(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony)
        {
            // A prefab without closeButton only logs an error and stays open.
            if (ceremony.closeButton == null)
            {
                SkyDebug.LogError("[UIPetEvolveCeremonyExt].OnCloseButtonClick closeButton is not wired on the ceremony prefab");
                return;
            }

            // Ignore invisible once
            if (!ceremony.closeButton.gameObject.activeInHierarchy)
            {
                return;
            }

            ceremony.RequestClose();
        }

        // ============================
        // Setter methods
        // ============================
        public static void Initialize(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony)
        {
            var eventPet = game.petEventManager.eventPet;
            // DisplayPet starts as the state from GetLastEvolveState, whose tier gives the old
            // name while the live event pet's tier gives the new one; the "Evolve" animation event
            // later replaces it with a clone of the live pet.
            var displayPet = PetEventGardenAISubControllerExt.GetLastEvolveState(game, eventPet);
            ceremony.DisplayPet = displayPet;

            var lastTierName = PetEventGardenAISubControllerExt.GetPetEvolutionName(displayPet.tier);
            var curTierName = PetEventGardenAISubControllerExt.GetPetEvolutionName(eventPet.tier);
            ceremony.tierNameOldText.SetText(lastTierName);
            ceremony.tierNameNewText.SetText(curTierName);

            InitializeOptions(game, gameView, ceremony, eventPet);

            ceremony.petInfo.Initialize(game, gameView, displayPet);
        }

        private static void SetSkipHatVisible(UIPetEvolveCeremony ceremony, bool isVisible)
        {
            // Null-conditional, so prefabs without a skip-hat button still work.
            ceremony.skipHatButton?.gameObject.SetActive(isVisible);
        }

        private static void InitializeOptions(GardenGame game, GardenGameView gameView,
            UIPetEvolveCeremony ceremony, Pet pet)
        {
            // With no choices or an EvoMyst1 reward the "IsHaveOpt" animator bool is off, the
            // skip-hat button is hidden and no cards are built.
            if (game.petEventManager.petEvoChoices == null)
            {
                ceremony.anim.SetBool("IsHaveOpt", false);
                SetSkipHatVisible(ceremony, false);
                return;
            }

            var type = GetCurrentRewardType(game);
            if (type == SpecType.EvoMyst1) // No actual reward options
            {
                ceremony.anim.SetBool("IsHaveOpt", false);
                SetSkipHatVisible(ceremony, false);
                return;
            }

            // Initialize for evolution reward selection
            ceremony.anim.SetBool("IsHaveOpt", true);
            // Reset to -1 so no card starts selected; the i == SelectedOption checks in the loop
            // then hide every selected panel and confirm button.
            ceremony.SelectedOption = -1;

            // Special behavior for outfit
            SetSkipHatVisible(ceremony, type == SpecType.EvoOutfit);

            // Show loot icons
            for (var i = 0; i < game.petEventManager.petEvoChoices.Length; i++)
            {
                // Choices beyond the number of option UIs are logged and left out.
                if (i >= ceremony.uiOptions.Length)
                {
                    SkyDebug.LogError("[UIPetEvolveCeremonyExt].InitializeOptions Not enough option UIs");
                    break;
                }

                var choice = game.petEventManager.petEvoChoices[i];
                SkyAssetSprite rewardIcon = null;
                // The icon follows each choice's own first reward type: body options use the pet
                // template's sprite for the current tier and option index, outfit, transport and
                // vfx use the outfit template found by dropType, and any other type throws.
                switch (choice.rewards[0].specType)
                {
                    case SpecType.EvoBody:
                    {
                        var templateBase = UnitTemplate.GetUnitById(pet.templateId);
                        var template = templateBase as PetUnitTemplate;
                        rewardIcon = template.GetSprite(pet.tier, i);
                        break;
                    }
                    case SpecType.EvoOutfit:
                    case SpecType.EvoTransport:
                    case SpecType.EvoVfx:
                    {
                        var outfitId = choice.rewards[0].dropType;
                        var outfit = PetOutfitTemplate.GetById(outfitId);
                        rewardIcon = outfit.iconSprite;
                        break;
                    }
                    default:
                        throw new UnityException(
                            $"[UIPetEvolveCeremony].InitializeOptions Unsupported evolve option type [{choice.rewards[0].specType}]");
                }

                var option = ceremony.uiOptions[i];

                // Set icon
                option.icon.SetAndUpdateSprite(rewardIcon);

                // Set cost
                var cost = choice.GetCost(0);
                // Each card shows the choice's cost at index 0.
                option.uiCost.Initialize(game, gameView, cost, null);

                // Set selected
                option.selectedPanel.SetActive(i == ceremony.SelectedOption);
                option.confirmButton.Initialize(game, gameView, cost);
                option.confirmButton.gameObject.SetActive(i == ceremony.SelectedOption);
            }

            var rerollCost = PetEventGardenAISubControllerExt.GetEvoChoiceRerollCost(type);
            // The reroll button shows only when the current reward type has a reroll cost.
            if (rerollCost == null)
            {
                ceremony.rerollButton.gameObject.SetActive(false);
            }
            else
            {
                ceremony.rerollButton.gameObject.SetActive(true);
                ceremony.rerollButton.Initialize(game, gameView, rerollCost);
            }
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony)
        {
            ceremony.petInfo.Unload();
            foreach (var option in ceremony.uiOptions)
            {
                option.icon.Unload();
                option.uiCost.Unload();
            }
        }


        // ============================
        // Game action methods
        // ============================
        public static void OnOptionButtonClick(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony,
            int optionIndex)
        {
            // Out-of-range indexes or missing choices ignore the click.
            if (optionIndex < 0 || game.petEventManager.petEvoChoices == null ||
                optionIndex >= game.petEventManager.petEvoChoices.Length)
            {
                return;
            }

            ceremony.SelectedOption = optionIndex;
            ceremony.anim.SetTrigger(ANIM_OPT_CHANGED);

            var displayPet = ceremony.DisplayPet;
            // The option is written into DisplayPet itself, so the preview keeps it until another
            // option or the "Evolve" event replaces it.
            SetPetOption(game, displayPet, optionIndex);
            ceremony.petInfo.Initialize(game, gameView, displayPet);

            for (var i = 0; i < ceremony.uiOptions.Length; i++)
            {
                var option = ceremony.uiOptions[i];
                option.selectedPanel.SetActive(i == optionIndex);
                option.confirmButton.gameObject.SetActive(i == optionIndex);
            }
        }

        public static void OnSelectButtonClick(GardenGame game, GardenGameView gameView,
            UIPetEvolveCeremony ceremony)
        {
            // Same range check as OnOptionButtonClick, so nothing happens until an option has been
            // picked.
            if (ceremony.SelectedOption < 0 || game.petEventManager.petEvoChoices == null ||
                ceremony.SelectedOption >= game.petEventManager.petEvoChoices.Length)
            {
                return;
            }

            var cost = game.petEventManager.petEvoChoices[ceremony.SelectedOption].GetCost(0);
            // Stops when the cost check fails, before any confirmation popup.
            if (!ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, cost)) return;
            // Copied into a local so the confirm callback uses the option picked at click time,
            // even if SelectedOption changes, e.g. to -1 after a reroll, before the popup is
            // confirmed.
            var option = ceremony.SelectedOption;
            if (ViewStoreUtil.IsCostNeedConfirmation(cost))
            {
                var popupDlgView = MetaManager.instance.view.GetSubView<PopupDialogSubView>();
                popupDlgView.ShowPopupDialog(null, ScriptLocalization.Common.AreYouSure,
                    ScriptLocalization.Word.Yes, null, true, ScriptLocalization.Word.Cancel,
                    () => { ceremony.OnOptionSelected?.Invoke(option); });
                return;
            }

            ceremony.OnOptionSelected?.Invoke(option);
        }

        public static void OnSkipHatButtonClick(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony)
        {
            var choices = game.petEventManager.petEvoChoices;
            if (choices == null || choices.Length == 0)
            {
                return;
            }

            // Only the first choice's first reward decides whether skipping applies; anything but
            // an outfit is ignored, and an outfit skip always asks for confirmation.
            var rewardType = choices[0].rewards[0].specType;
            if (rewardType != SpecType.EvoOutfit)
            {
                return;
            }

            var popupDlgView = MetaManager.instance.view.GetSubView<PopupDialogSubView>();
            popupDlgView.ShowPopupDialog(ScriptLocalization.Common.AreYouSure,
                ScriptLocalization.Pet_Event.SkipOutfitConfirmation, ScriptLocalization.Word.Yes, null, true,
                ScriptLocalization.Word.Cancel,
                () => { ceremony.OnSkipHatSelected?.Invoke(); });
        }

        public static void OnRerollButtonClick(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony)
        {
            var rerollCost = PetEventGardenAISubControllerExt.GetEvoChoiceRerollCost(GetCurrentRewardType(game));
            if (rerollCost == null)
            {
                return;
            }

            if (!ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, rerollCost)) return;
            // The template id is captured for the callback; reroll results are matched on the same
            // id in OnModelEventPetLootChoiceRerolled.
            var petId = ceremony.DisplayPet.templateId;
            if (ViewStoreUtil.IsCostNeedConfirmation(rerollCost))
            {
                var popupDlgView = MetaManager.instance.view.GetSubView<PopupDialogSubView>();
                popupDlgView.ShowPopupDialog(null, ScriptLocalization.Pet_Event.RerollQues,
                    ScriptLocalization.Word.Yes, null, true, ScriptLocalization.Word.Cancel,
                    () =>
                    {
                        gameView.ViewEventPetLootChoiceReroll
                            ?.Invoke(EventDataPool.instance.GetViewEventPetLootChoiceRerollData(petId));
                    });
                return;
            }

            gameView.ViewEventPetLootChoiceReroll
                ?.Invoke(EventDataPool.instance.GetViewEventPetLootChoiceRerollData(petId));
        }

        // ============================
        // Model Event methods
        // ============================
        public static void OnModelEventPetChoiceChanged(GardenGame game, GardenGameView gameView,
            UIPetEvolveCeremony ceremony, ModelEventPetChoiceChangedData eventData)
        {
            // Any choice change closes the ceremony, whichever pet it concerns.
            ceremony.RequestClose();
        }

        public static void OnModelEventPetLootChoiceRerolled(GardenGame game, GardenGameView gameView,
            UIPetEvolveCeremony ceremony, ModelEventPetLootChoiceRerolledData eventData)
        {
            // Reroll results for other pets are ignored.
            if (eventData.petTemplateId != ceremony.DisplayPet.templateId)
            {
                return;
            }

            ceremony.anim.SetTrigger("RerollOpts");
            // The cards are rebuilt in OnAnimEvent's "Reroll" case, not here; clearing the
            // selection makes OnSelectButtonClick do nothing until a new option is picked.
            ceremony.SelectedOption = -1;
        }

        // ============================
        // Anim Event methods
        // ============================
        public static void OnAnimEvent(GardenGame game, GardenGameView gameView, UIPetEvolveCeremony ceremony,
            string eventName)
        {
            switch (eventName)
            {
                case "Evolve":
                {
                    // Generate option display with current game state
                    var pet = Pet.CreateClone(game.petEventManager.eventPet);
                    if (game.petEventManager.petEvoChoices != null)
                    {
                        // SetPetOption ignores -1, so with nothing selected the clone is shown as
                        // is.
                        SetPetOption(game, pet, ceremony.SelectedOption);
                    }

                    ceremony.DisplayPet = pet;

                    ceremony.petInfo.Initialize(game, gameView, pet);
                    break;
                }
                case "Reroll":
                {
                    // Rebuilding from the live pet resets SelectedOption to -1 when options are
                    // shown.
                    InitializeOptions(game, gameView, ceremony, game.petEventManager.eventPet);
                    break;
                }
            }
        }

        // ============================
        // Helper methods
        // ============================
        private static SpecType GetCurrentRewardType(GardenGame game)
        {
            // The reward type depends on the event definition's type and on how many times the pet
            // has evolved.
            var type = PetEventDef.GetById(game.petEventManager.eventId).type;
            return PetEventController.GetPetEventController(type)
                .GetEvolutionSpecialReward(game.petEventManager.petEvolveTimes);
        }

        private static void SetPetOption(GardenGame game, Pet pet, int opt)
        {
            // Invalid indexes or missing choices leave the pet unchanged.
            if (opt < 0 || game.petEventManager.petEvoChoices == null ||
                opt >= game.petEventManager.petEvoChoices.Length)
            {
                return;
            }

            var reward = game.petEventManager.petEvoChoices[opt].GetReward(0);
            switch (GetCurrentRewardType(game))
            {
                // Body options store the option index itself; outfit, vfx and transport store the
                // reward's dropType in their own field, and any other type changes nothing.
                case SpecType.EvoBody:
                    pet.opt = opt;
                    break;
                case SpecType.EvoOutfit:
                    pet.oAccId = reward.dropType;
                    break;

                case SpecType.EvoVfx:
                    pet.oVfxId = reward.dropType;
                    break;
                case SpecType.EvoTransport:
                    pet.oTransportId = reward.dropType;
                    break;
            }
        }

        // ============================
        // Private fields
        // ============================
        private static int ANIM_OPT_CHANGED = Animator.StringToHash("OptChanged");
    }
}
