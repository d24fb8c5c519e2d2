using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One gear piece's info, with buttons to equip it on either avatar, take it off or level it
    /// up.
    /// </summary>
    public class GearInfoView : UIOverlay
    {
        public UIGearInfo gearInfo;
        public GameObject buttonsPanel;
        public UIButton equipYouButton;
        public UIButton equipPartnerButton;
        public UIButton removeGearButton;
        public UIButton upgradeButton;
        public UIAvatarIcon avatarIconYou;
        public UIAvatarIcon avatarIconPartner;
        public UIAvatarIcon avatarIconRemove;
        public SkyAssetPrefab levelUpViewPrefab;
        public string GearTemplateId;
        /// <summary>
        /// The owned gear shown, or 0 when only the template is shown.
        /// </summary>
        public long GearInstanceId;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string gearTemplateId, long gearInstanceId)
        {
            this.game = game;
            this.gameView = gameView;
            GearTemplateId = gearTemplateId;
            GearInstanceId = gearInstanceId;
            game.ModelEventGearLvlUp -= OnModelEventGearLvlUp;
            game.ModelEventGearLvlUp += OnModelEventGearLvlUp;
            GearInfoViewExt.Initialize(game, gameView, this, gearTemplateId, gearInstanceId);
        }

        /// <summary>
        /// Shows the owned gear gid.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, long gid)
        {
            Initialize(game, gameView, game.gearManager.GetEquipment(gid)?.templateId, gid);
        }

        /// <summary>
        /// Shows a gear template only, with no owned piece.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, string gearTemplateId)
        {
            Initialize(game, gameView, gearTemplateId, 0L);
        }

        public override void OnClose()
        {
            game.ModelEventGearLvlUp -= OnModelEventGearLvlUp;
        }

        public void OnModelEventGearLvlUp(ModelEventGearLvlUpData eventData) => GearInfoViewExt.OnModelEventGearLvlUp(game, gameView, this, eventData);
        public void OnUpgradeButtonClick() => GearInfoViewExt.OnUpgradeButtonClick(game, gameView, this);
        public void OnEquipYouButtonClick() => GearInfoViewExt.OnEquipYouButtonClick(game, gameView, this);
        public void OnEquipPartnerButtonClick() => GearInfoViewExt.OnEquipPartnerButtonClick(game, gameView, this);
        public void OnRemoveGearButtonClick() => GearInfoViewExt.OnRemoveGearButtonClick(game, gameView, this);
    }
}
