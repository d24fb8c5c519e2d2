/*
 * Runs the gear info popup. It shows a gear by instance or by template, and its buttons depend on
 * whether an owned instance exists, whether it is at max level and which avatar wears it. Equip
 * and remove both go through game.EquipGear; removing passes -1 as the gear id to clear the slot.
 * Each successful action closes the view. A level-up event for the shown gear rebuilds the view in
 * place.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    // Helper methods for GearInfoView
    public static class GearInfoViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, GearInfoView infoView,
            string gearTemplateId, long gearInstanceId)
        {
            // An id of 0 or less means no owned instance, so only the template is shown.
            if (gearInstanceId <= 0)
            {
                infoView.gearInfo.Initialize(game, gameView, gearTemplateId);
            }
            else
            {
                infoView.gearInfo.Initialize(game, gameView, gearInstanceId);
            }

            // The buttons are recomputed on every Initialize, including the rebuild after a
            // level-up.
            InitializeButtons(game, gameView, infoView);
        }

        public static void OnModelEventGearLvlUp(
            GardenGame game,
            GardenGameView gameView,
            GearInfoView infoView,
            ModelEventGearLvlUpData eventData)
        {
            // The rebuild keeps the view's template id and uses the event's gid, so the upgrade
            // button is hidden once the gear reaches max level.
            if (eventData.gid == infoView.GearInstanceId)
            {
                Initialize(game, gameView, infoView, infoView.GearTemplateId, eventData.gid);
            }
        }

        public static void OnUpgradeButtonClick(GardenGame game, GardenGameView gameView, GearInfoView infoView)
        {
            // Upgrading needs a real instance; template-only views do nothing here.
            if (infoView.GearInstanceId <= 0)
                return;
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var levelUpView = overlaySubView.Create<GearLevelUpView>(infoView.levelUpViewPrefab);
            levelUpView.Initialize(game, gameView, infoView.GearInstanceId);
            overlaySubView.Open(levelUpView);
        }

        public static void OnEquipYouButtonClick(GardenGame game, GardenGameView gameView, GearInfoView infoView)
        {
            // Index 0 is the "you" avatar and index 1 the partner, matching the checks in
            // InitializeButtons.
            RequestEquipGear(game, infoView, 0);
        }

        public static void OnEquipPartnerButtonClick(GardenGame game, GardenGameView gameView, GearInfoView infoView)
        {
            RequestEquipGear(game, infoView, 1);
        }
        
        public static void OnRemoveGearButtonClick(GardenGame game, GardenGameView gameView, GearInfoView infoView)
        {
            if (infoView.GearInstanceId <= 0)
            {
                SkyDebug.LogError($"[GearInfoView].OnRemoveGearButtonClick Gear not an instance");
                return;
            }
            
            // A negative index means no avatar wears this gear.
            int avatarIndex = game.GetGearEquippedAvatarIndex(infoView.GearInstanceId);
            if (avatarIndex < 0)
            {
                SkyDebug.LogError($"[GearInfoView].OnRemoveGearButtonClick Gear not equipped: {infoView.GearInstanceId}");
                return;
            }
            else
            {
                GearTemplate gearTemplate = GearTemplate.GetById(infoView.GearTemplateId);
                // Passing -1 as the gear id empties the template's slot on the avatar that wears
                // it.
                game.EquipGear(avatarIndex, -1, gearTemplate.slot);
            }

            // The view closes only after a successful remove; the error paths above leave it open.
            infoView.RequestClose();
        }
        
        ///////////////////////////////////////////////
        // Private

        private static void InitializeButtons(GardenGame game, GardenGameView gameView, GearInfoView infoView)
        {
            // When no owned gear is found, the whole button panel is hidden.
            Gear gear = game.gearManager.GetGear(infoView.GearInstanceId);
            if (gear == null)
            {
                infoView.buttonsPanel.SetActive(false);
                return;
            }

            infoView.buttonsPanel.SetActive(true);
           var gearTemplate  = GearTemplate.GetById(infoView.GearTemplateId);
            bool isMaxLvl = gearTemplate.IsAtMaxLvl(gear.lvl);
            infoView.upgradeButton.gameObject.SetActive(!isMaxLvl);

            // The "you" avatar is checked before the partner; -1 means neither avatar wears the
            // gear.
            int avatarEquippedIndex = -1;
            if (game.avatarManager.you.IsGearEquipped(infoView.GearInstanceId))
            {
                avatarEquippedIndex = 0;
            }
            else if (game.avatarManager.partner.IsGearEquipped(infoView.GearInstanceId))
            {
                avatarEquippedIndex = 1;
            }
            bool isEquipped = avatarEquippedIndex >= 0;
            
            // Equipped gear shows only the remove button, with its wearer's icon. Unequipped gear
            // shows both equip buttons, each with its avatar's icon.
            infoView.removeGearButton.gameObject.SetActive(isEquipped);
            infoView.equipYouButton.gameObject.SetActive(!isEquipped);
            infoView.equipPartnerButton.gameObject.SetActive(!isEquipped);

            if (isEquipped)
            {
                infoView.avatarIconRemove.Initialize(
                    game, gameView, game.avatarManager.GetByIndex(avatarEquippedIndex));
            }
            else
            {
                infoView.avatarIconYou.Initialize(
                    game, gameView, game.avatarManager.you);

                infoView.avatarIconPartner.Initialize(
                    game, gameView, game.avatarManager.partner);
            }
        }
        
        private static void RequestEquipGear(GardenGame game, GearInfoView infoView, int avatarIndex)
        {
            if (infoView.GearInstanceId <= 0)
            {
                SkyDebug.LogError($"[GearInfoView].RequestEquipGear Gear not an instance");
                return;
            }
            
            // Gear already worn by either avatar is refused here, so moving it to the other avatar
            // needs a remove first.
            if (game.IsGearEquipped(infoView.GearInstanceId))
            {
                SkyDebug.LogError($"[GearInfoView].RequestEquipGear Gear already equipped: {infoView.GearInstanceId}");
                return;
            }
            else
            {
                 GearTemplate gearTemplate  = GearTemplate.GetById(infoView.GearTemplateId);
                game.EquipGear(avatarIndex, infoView.GearInstanceId, gearTemplate.slot);
            }

            infoView.RequestClose();
        }
    }
}
