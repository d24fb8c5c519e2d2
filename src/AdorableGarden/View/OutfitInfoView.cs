/*
 * Shows the info panel for one outfit. Initialize records the template id, the template-info-only
 * flag and the outfit, rebinds the outfit level, shard count and equip model events, and then
 * hands setup to OutfitInfoViewExt with the same arguments. Button clicks and model events forward
 * to OutfitInfoViewExt with the stored game and game view, while the level-up animation calls pass
 * only the view. OnClose unbinds the events, so a closed panel stops reacting to model changes.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One outfit's info, with buttons to put it on either avatar, take it off or level it up.
    /// </summary>
    public partial class OutfitInfoView : UIOverlay
    {
        public UIOutfitInfo outfitInfo;
        public Animator anim;
        public GameObject buttonsPanel;
        public UIButton equipYouButton;
        public UIButton equipPartnerButton;
        public UIButton removeOutfitButton;
        public UIButton upgradeButton;
        public UIAnchor anchorUpgradeAlert;
        public UIAvatarIcon avatarIconYou;
        public UIAvatarIcon avatarIconPartner;
        public UIAvatarIcon avatarIconRemove;
        public UIObjectPool levelUpVfxPool;
        /// <summary>
        /// The default is flat: keys at time 0 and time 1, both with value 1 and both tangents 0.
        /// Unless the curve is replaced in the inspector, sampling it always gives scale 1.
        /// </summary>
        public AnimationCurve levelUpScaleCurve = new AnimationCurve(new Keyframe(0f, 1f, 0f, 0f), new Keyframe(1f, 1f, 0f, 0f));
        /// <summary>
        /// Duration in seconds, paired with the curve above.
        /// </summary>
        public float levelUpScaleTime = 0.3f;
        public string OutfitTemplateId;
        public bool ShowTemplateInfoOnly;
        /// <summary>
        /// The outfit shown; null to show the player's own outfit of that template.
        /// </summary>
        public Outfit Outfit;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string outfitTemplateId, bool showTemplateInfoOnly, Outfit outfit)
        {
            this.game = game;
            this.gameView = gameView;
            // The fields are set before Subscribe and the Ext setup, so handlers firing afterwards
            // find the template id, flag and outfit already in place.
            OutfitTemplateId = outfitTemplateId;
            ShowTemplateInfoOnly = showTemplateInfoOnly;
            Outfit = outfit;
            // Subscribe dereferences game, so game must be assigned first, and a null game would
            // throw here. Unbinding before binding keeps a single binding per event when
            // Initialize is repeated.
            Subscribe(false);
            Subscribe(true);
            OutfitInfoViewExt.Initialize(game, gameView, this, outfitTemplateId, showTemplateInfoOnly, outfit);
        }

        public override void OnClose()
        {
            Subscribe(false);
        }

        /// <summary>
        /// All three handlers are removed first and re-added only when isOn is true. A C# event
        /// ignores the removal of a handler it lacks, so each event holds at most one binding.
        /// </summary>
        void Subscribe(bool isOn)
        {
            game.ModelEventOutfitLvl -= OnModelEventOutfitLvl;
            game.ModelEventOutfitShardCountChanged -= OnModelEventOutfitShardCountChanged;
            game.ModelEventOutfitEquipped -= OnModelEventOutfitEquipped;
            if (isOn)
            {
                game.ModelEventOutfitLvl += OnModelEventOutfitLvl;
                game.ModelEventOutfitShardCountChanged += OnModelEventOutfitShardCountChanged;
                game.ModelEventOutfitEquipped += OnModelEventOutfitEquipped;
            }
        }

        public void OnModelEventOutfitLvl(ModelEventOutfitLvlData eventData) => OutfitInfoViewExt.OnModelEventOutfitLvl(game, gameView, this, eventData);
        public void OnModelEventOutfitShardCountChanged(ModelEventOutfitShardCountChangedData eventData) => OutfitInfoViewExt.OnModelEventOutfitShardCountChanged(game, gameView, this, eventData);
        public void OnModelEventOutfitEquipped(ModelEventOutfitEquippedData eventData) => OutfitInfoViewExt.OnModelEventOutfitEquipped(game, gameView, this, eventData);
        public void OnUpgradeButtonClick() => OutfitInfoViewExt.OnUpgradeButtonClick(game, gameView, this);
        public void OnEquipYouButtonClick() => OutfitInfoViewExt.OnEquipYouButtonClick(game, gameView, this);
        public void OnEquipPartnerButtonClick() => OutfitInfoViewExt.OnEquipPartnerButtonClick(game, gameView, this);
        public void OnRemoveOutfitButtonClick() => OutfitInfoViewExt.OnRemoveOutfitButtonClick(game, gameView, this);
        /// <summary>
        /// Unlike the other forwards, these pass only the view and no game or game view.
        /// </summary>
        public void PlayLevelUpAnim() => OutfitInfoViewExt.PlayLevelUpAnim(this);
        public void StopLevelUpAnim() => OutfitInfoViewExt.StopLevelUpAnim(this);
    }
}
