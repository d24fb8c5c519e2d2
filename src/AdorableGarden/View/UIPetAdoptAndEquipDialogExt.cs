/*
 * Runs a pet adoption dialog as a series of steps. It opens from a prefab on the overlay, shows
 * the event pet and asks whether to adopt. When the model reports this pet adopted, it asks
 * whether to equip the pet, then asks the player to choose one of two avatars, each shown with its
 * current pet. Adopt and avatar choices only invoke callbacks set on the dialog, and the dialog
 * advances or closes when the matching model events arrive; declining to equip closes it directly.
 * Each step switches which of three panels is active and types a new localized question.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;
using Miraren.Util;
using I2.Loc;
using System;
using Miraren.AdorableGarden.AI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIPetAdoptAndEquipDialogExt
    {
        public static UIPetAdoptAndEquipDialog OpenDialog(GardenGame game, GardenGameView gameView)
        {
            // The prefab is loaded by absolute path, and Initialize runs before Open so the dialog
            // is already filled the first time it shows.
            var assetPrefab = new SkyAssetPrefab(AssetLoadType.AbsolutePath, "event/pet/incubator/prefabs", "UIPetAdoptAndEquipDialog");
            var overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var dialog = overlayView.Create<UIPetAdoptAndEquipDialog>(assetPrefab);
            dialog.Initialize(game, gameView);
            overlayView.Open(dialog);

            return dialog;
        }

        public static void Initialize(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            var pet = game.petEventManager.eventPet;

            dialog.petInfo.Initialize(game, gameView, pet);
            dialog.petAnim.SetTrigger("Display");

            // Adoption state only toggles the adopted panel; the dialog still begins at the adopt
            // question either way.
            var petIsAdopted = game.IsPetAdopted();
            dialog.adoptedPanel.SetActive(petIsAdopted);

            InitializeAdopt(game, gameView, dialog);
        }

        public static void OnUnload(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            // The avatar and pet slot widgets are unloaded whether or not the choose-avatar step
            // initialized them.
            dialog.petInfo.Unload();
            dialog.avatarInfo0.Unload();
            dialog.avatarInfo1.Unload();
            dialog.petInfo0.Unload();
            dialog.petInfo1.Unload();
        }

        public static void OnScreenButtonPress(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            // A screen tap finishes the text being typed at once; it does not move to the next
            // step.
            dialog.textTyper.Skip();
        }

        static void InitializeAdopt(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            dialog.textTyper.TypeText(I2.Loc.ScriptLocalization.Pet_Event.AdoptQues, -1);
            dialog.adoptPanel.SetActive(true);
            dialog.equipPanel.SetActive(false);
            dialog.chooseAvatarPanel.SetActive(false);
            // The adoption effect starts hidden, and only the adopted event turns it on.
            dialog.vfxAdopted.SetActive(false);
        }

        public static void OnAdoptButtonClick(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            dialog.onAdoptRequested?.Invoke();
        }

        public static void OnModelEventPetAdopted(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog,
            ModelEventPetAdoptedData eventData)
        {
            // Adoption of any other pet is ignored, so only the event pet moves the dialog to the
            // equip step.
            if (eventData.templateId == game.petEventManager.eventPet.templateId)
            {
                dialog.vfxAdopted.SetActive(true);
                dialog.adoptedPanel.SetActive(true);
                dialog.petAnim.SetTrigger("Ping");
                InitializeEquip(game, gameView, dialog);
            }
        }

        static void InitializeEquip(GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            dialog.textTyper.TypeText(I2.Loc.ScriptLocalization.Pet_Event.EquipQues, -1);
            dialog.adoptPanel.SetActive(false);
            dialog.equipPanel.SetActive(true);
            dialog.chooseAvatarPanel.SetActive(false);
        }

        public static void OnEquipButtonClick(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            dialog.petAnim.SetTrigger("Ping");
            InitializeChooseAvatar(game, gameView, dialog);
        }

        public static void OnNotEquipButtonClick(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            // Declining to equip closes the dialog without invoking any of its callbacks.
            dialog.RequestClose();
        }

        static void InitializeChooseAvatar(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            dialog.textTyper.TypeText(I2.Loc.ScriptLocalization.Pet_Event.ChooseSlotQues, -1);
            dialog.adoptPanel.SetActive(false);
            dialog.equipPanel.SetActive(false);
            dialog.chooseAvatarPanel.SetActive(true);

            // Slot 0 and slot 1 use the same template ids as the two avatar button handlers, so
            // each pair of icons matches the button that equips to that avatar.
            InitializeAvatarAndPetIcons(game, gameView, dialog.avatarInfo0, dialog.petInfo0, "AvatarYouUnitTemplate");
            InitializeAvatarAndPetIcons(game, gameView, dialog.avatarInfo1, dialog.petInfo1, "AvatarPartnerUnitTemplate");
        }

        static void InitializeAvatarAndPetIcons(GardenGame game, GardenGameView gameView, UIUnitInfo avatarInfo, UIPetInfo petInfo, string avatarId)
        {
            var avatarIndex = Util.UnitUtil.GetAvatarIndexFromTemplateId(avatarId);
            var avatar = game.avatarManager.GetByIndex(avatarIndex);
            avatarInfo.Initialize(game, gameView, avatar);

            var avatarPetId = avatar.GetPet();
            // An avatar with no pet hides its pet icon; if the pet id is set but the pet is not
            // found, it logs an error and leaves the icon active without initializing it.
            if (!String.IsNullOrEmpty(avatarPetId))
            {
                petInfo.gameObject.SetActive(true);
                var pet = game.petManager.GetPet(avatarPetId);
                if (pet != null)
                {
                    petInfo.Initialize(game, gameView, pet);
                }
                else
                {
                    SkyDebug.LogError("[UIPetAdoptAndEquipDialogExt].InitializeAvatarAndPetIcons Avatar pet not found [" + avatarPetId + "]");
                }

            }
            else
            {
                petInfo.gameObject.SetActive(false);
            }
        }

        public static void OnAvatar0ButtonClick(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            var avatarIndex = Util.UnitUtil.GetAvatarIndexFromTemplateId("AvatarYouUnitTemplate");
            // Only the avatar index is passed out; the dialog stays open until the equipped-pet
            // model event closes it.
            dialog.onEquipRequested?.Invoke(avatarIndex);
        }

        public static void OnAvatar1ButtonClick(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog)
        {
            var avatarIndex = Util.UnitUtil.GetAvatarIndexFromTemplateId("AvatarPartnerUnitTemplate");
            dialog.onEquipRequested?.Invoke(avatarIndex);
        }

        public static void OnModelEventEquippedPetChanged(
            GardenGame game,
            GardenGameView gameView,
            UIPetAdoptAndEquipDialog dialog,
            ModelEventEquippedPetChangedData eventData)
        {
            // Any equipped-pet change closes the dialog, whichever avatar or pet it concerns.
            dialog.RequestClose();
        }
    }
}
