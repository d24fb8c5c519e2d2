/*
 * Drives a pet event's evolution choice once the pet incubator overlay is in front, picking the
 * flow from the spec type of the first choice's first reward. For name choices, it opens the
 * evolve ceremony, waits for it to close, then opens a rename dialog. For colour and outfit
 * choices, it waits on the ceremony's selection events and, if a choice was made, goes on to an
 * adopt-and-equip dialog. Each flow hands the reward itself to PetEventGardenAISubControllerExt
 * and waits frame by frame on the UI's IsOpen flags.
 */
using System.Collections;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class GuideAIPetEvoNameSubController : GuideAISubController
    {
        //============================================================================
        public override string GetGuideId()
        {
            return "PetEvoActions";
        }

        //============================================================================
        public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            // Returns early on each missing piece, so the later lookup, indexing and cast are
            // reached only with an event id, its definition and at least one choice.
            if (string.IsNullOrEmpty(gardenContext.Game.petEventManager.eventId)) return false;
            PetEventDef eventDef = PetEventDef.GetById(gardenContext.Game.petEventManager.eventId);
            if(eventDef == null) return false;
            if(gardenContext.Game.petEventManager.petEvoChoices == null || gardenContext.Game.petEventManager.petEvoChoices.Length == 0)
                return false; // Always have a choice!
            Miraren.UI.MetaUI.UIOverlay fotOverlay = MetaManager.instance.view.GetSubView<Miraren.View.OverlaySubView>().GetFrontOverlay();
            if (!(fotOverlay is UIPetIncubatorView)) return false;
            UIPetIncubatorView petIncubatorView = fotOverlay as UIPetIncubatorView;
            // An inactive event still triggers when the incubator view reports IsLastChance. The
            // result is false only when both checks fail.
            if(!eventDef.IsActive() && !petIncubatorView.IsLastChance)
                return false;
            return true;
        }

        //============================================================================
        public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
            // Guards the [0] indexing below. With no choices the guide ends without opening any
            // UI.
            if (gardenContext.Game.petEventManager.petEvoChoices == null || gardenContext.Game.petEventManager.petEvoChoices.Length == 0)
                yield break;
            // Only the first choice's first reward decides the flow. For example, a first reward
            // of PetEvoChoice_Hat runs the outfit flow with the hat slot.
            SpecType rewardSpecType = gardenContext.Game.petEventManager.petEvoChoices[0].rewards[0].specType;
            switch (rewardSpecType)
            {
                case SpecType.PetEvoChoice_Name:
                    // The name flow never reaches the adopt-and-equip dialog, unlike the colour
                    // and outfit flows.
                    yield return ExecuteGuideName(gardenContext);
                    break;
                case SpecType.PetEvoChoice_Color:
                    yield return ExecuteGuideChooseColor(gardenContext);
                    break;
                case SpecType.PetEvoChoice_Clothes:
                    yield return ExecuteGuideChooseOutfit(gardenContext, PetOutfitSlot.clothes);
                    break;
                case SpecType.PetEvoChoice_Hat:
                    yield return ExecuteGuideChooseOutfit(gardenContext, PetOutfitSlot.hat);
                    break;
                case SpecType.PetEvoChoice_Outfits:
                    yield return ExecuteGuideChooseOutfit(gardenContext, PetOutfitSlot.outfit);
                    break;
                default:
                    // An unsupported spec only logs an error; no UI opens and the coroutine ends.
                    Debug.LogError("[GuideAIPetEvoChoiceController].ExecuteGuide Unsupported Spec: " + rewardSpecType.ToString());
                    break;
            }
        }

        //============================================================================
        private IEnumerator ExecuteGuideName(GardenLogicContext gContext)
        {
            SkyDebug.Log("[GuideAIPetEvoChoiceController].ExecuteGuideName");
            UIPetEvolveCeremony ceremonyUi = UIPetEvolveCeremonyExt.OpenCeremony(gContext.Game, gContext.View);
            // A null ceremony skips this wait, because the null-conditional yields null and the
            // comparison with true is false.
            while (ceremonyUi?.IsOpen == true)
                yield return null;
            // Set by the dialog's callback. The loop checks it before the dialog's open state, so
            // a name submitted in the frame the dialog closes is kept instead of the fallback.
            bool isDone = false;
            UIPetNameChangeDialog nameChangeDialog = UIPetNameChangeDialogExt.OpenNameChangeDialog(
                gContext.Game, gContext.View, gContext.Game.petEventManager.eventPet, delegate(string newPetName)
                {
                    PetEventGardenAISubControllerExt.HandleEvoReward_NameChange(gContext, newPetName);
                    isDone = true;
                }
            );
            while (!isDone)
            {
                // The dialog is gone without a submitted name, so a fallback name is applied and
                // the evolution still gets named.
                if (nameChangeDialog == null || !nameChangeDialog.IsOpen)
                {
                    // Get choice
                    string petTemplateName = null;
                    // The fallback is the dropType of the first choice whose first reward is a
                    // name reward. With no such choice, or an empty dropType, it becomes "Pet".
                    if (gContext.Game.petEventManager.petEvoChoices != null)
                    {
                        for (int i = 0; i < gContext.Game.petEventManager.petEvoChoices.Length; i++)
                        {
                            LootChest chest = gContext.Game.petEventManager.petEvoChoices[i].rewards[0];
                            if (chest.specType == SpecType.PetEvoChoice_Name)
                            {
                                petTemplateName = chest.dropType;
                                break;
                            }    
                        }
                    }
                    if (string.IsNullOrEmpty(petTemplateName)) petTemplateName = "Pet";
                    PetEventGardenAISubControllerExt.HandleEvoReward_NameChange(gContext, petTemplateName);
                    isDone = true;
                    break;
                }
                yield return null;
            }
        }

        //============================================================================
        private IEnumerator ExecuteGuideChooseColor(GardenLogicContext gContext)
        {
            SkyDebug.Log("[GuideAIPetEvoChoiceController].ExecuteGuideChooseColor");
            UIPetEvolveCeremony ceremonyUi = UIPetEvolveCeremonyExt.OpenCeremony(gContext.Game, gContext.View);
            bool isDone = false;
            // The colour path waits on OnOptionSelected. Closing the ceremony by any other
            // route ends the wait without a choice.
            ceremonyUi.OnOptionSelected += (opt) =>
            {
                PetEventGardenAISubControllerExt.HandleEvoReward_ChooseColor(gContext, opt);
                isDone = true;
            };
            while (!isDone && ceremonyUi.IsOpen)
                yield return null;
            // Without a selected option, the adopt-and-equip step is skipped.
            if (!isDone)
                yield break;
            yield return HandleAdoptAndEquipPet(gContext);
        }

        //============================================================================
        private IEnumerator ExecuteGuideChooseOutfit(GardenLogicContext gContext, PetOutfitSlot slot)
        {
            SkyDebug.Log("[GuideAIPetEvoChoiceController].ExecuteGuideChooseOutfit");
            UIPetEvolveCeremony ceremonyUi = UIPetEvolveCeremonyExt.OpenCeremony(gContext.Game, gContext.View);
            bool isDone = false;
            ceremonyUi.OnOptionSelected += (opt) =>
            {
                PetEventGardenAISubControllerExt.HandleEvoReward_ChooseOutfit(gContext, opt, slot);
                isDone = true;
            };
            // Only the hat slot has a skip. Clothes and outfit finish through an option or when the ceremony closes.
            if (slot == PetOutfitSlot.hat)
            {
                ceremonyUi.OnSkipHatSelected += () =>
                {
                    PetEventGardenAISubControllerExt.HandleEvoReward_SkipHat(gContext);
                    isDone = true;
                };
            }
            while (!isDone && ceremonyUi.IsOpen)
                yield return null;
            if (!isDone)
                yield break;
            yield return HandleAdoptAndEquipPet(gContext);
        }

        //============================================================================
        private IEnumerator HandleAdoptAndEquipPet(GardenLogicContext gContext)
        {
            // A non-empty string from CheckCanAdoptPet means adoption is not allowed, so no dialog
            // opens.
            if (!string.IsNullOrEmpty(PetEventGardenAISubControllerExt.CheckCanAdoptPet(gContext.Game)))
                yield break;

            UIPetAdoptAndEquipDialog adoptionDialog = UIPetAdoptAndEquipDialogExt.OpenDialog(gContext.Game, gContext.View);
            // Adoption goes through PetEventGardenAISubControllerExt. Equipping puts the event
            // pet's template on the avatar index the dialog reports.
            adoptionDialog.onAdoptRequested += delegate { PetEventGardenAISubControllerExt.AdoptPet(gContext); };
            adoptionDialog.onEquipRequested += (avatarIndex) =>
            {
                gContext.Game.EquipPet(avatarIndex, gContext.Game.petEventManager.eventPet.templateId);
            };
            // Waits until the dialog closes; each request made while it is open runs the matching
            // handler.
            while (adoptionDialog?.IsOpen == true)
                yield return null;
        }

        //============================================================================
        public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
            HouseLogicContext houseContext)
        {
        }

    }
}
