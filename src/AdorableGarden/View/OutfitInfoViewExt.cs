/*
 * Drives an outfit detail panel. It fills the panel's info section, shows or hides the upgrade,
 * equip and remove buttons, and sets the upgrade alert from outfit-manager and avatar-manager
 * state. Initialize and the model-event handlers all run the same refresh through
 * HandleInitializeNoAnim, and differ only in which animator trigger or level-up effect follows it.
 * The button handlers do not change outfit state directly: they forward requests to
 * GardenGame.EquipOutfit or to the garden view's level-up event. The level-up effect is a set of
 * coroutines owned by the view that pulse the scale of the icon, the level and each perk text in
 * turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Audio;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class OutfitInfoViewExt
    {
        /// <summary>
        /// Refreshes the panel, then snaps the animator to its unlocked or locked pose with the
        /// "Instant" triggers, so opening the panel plays no unlock animation. When an Outfit
        /// instance was passed in, the outfit counts as unlocked without asking the manager.
        /// </summary>
        public static void Initialize(BaseGame game, BaseGameView gameView, OutfitInfoView infoView, string outfitTemplateId, bool showTemplateInfoOnly, Outfit outfit)
        {
            HandleInitializeNoAnim(game, gameView, infoView, outfitTemplateId, showTemplateInfoOnly, outfit);
            bool isUnlocked = true;
            if (infoView.Outfit == null)
            {
                isUnlocked = game.outfitManager.IsOutfitUnlocked(outfitTemplateId);
            }
            if (isUnlocked)
            {
                infoView.anim.SetTrigger("UnlockInstant");
            }
            else
            {
                infoView.anim.SetTrigger("LockInstant");
            }
        }

        /// <summary>
        /// Reacts only to level changes of the template being shown. A change from a negative old
        /// level to a non-negative new one is a first unlock and fires "Unlock". Any other change,
        /// such as level 2 to 3, plays the staggered scale pulse and the level-up sound. The
        /// refresh runs first, so the pulse animates texts that already show the new values.
        /// </summary>
        public static void OnModelEventOutfitLvl(BaseGame game, BaseGameView gameView, OutfitInfoView infoView, ModelEventOutfitLvlData eventData)
        {
            if (eventData.templateId == infoView.OutfitTemplateId)
            {
                HandleInitializeNoAnim(game, gameView, infoView, infoView.OutfitTemplateId, infoView.ShowTemplateInfoOnly, infoView.Outfit);
                if (eventData.oldLvl < 0 && eventData.newLvl >= 0)
                {
                    infoView.anim.SetTrigger("Unlock");
                }
                else
                {
                    PlayLevelUpAnim(infoView);
                    AudioUtil.PlaySound("SFX_HeartLevelUp");
                }
            }
        }

        /// <summary>
        /// Shard changes for the shown template rerun only the no-animation refresh of the info,
        /// buttons and alert.
        /// </summary>
        public static void OnModelEventOutfitShardCountChanged(BaseGame game, BaseGameView gameView, OutfitInfoView infoView, ModelEventOutfitShardCountChangedData eventData)
        {
            if (eventData.templateId == infoView.OutfitTemplateId)
            {
                HandleInitializeNoAnim(game, gameView, infoView, infoView.OutfitTemplateId, infoView.ShowTemplateInfoOnly, infoView.Outfit);
            }
        }

        /// <summary>
        /// Matches on newOutfitId, so only the outfit that just became equipped rebuilds its button
        /// row here.
        /// </summary>
        public static void OnModelEventOutfitEquipped(BaseGame game, BaseGameView gameView, OutfitInfoView infoView, ModelEventOutfitEquippedData eventData)
        {
            if (eventData.newOutfitId == infoView.OutfitTemplateId)
            {
                InitializeButtons(game, gameView, infoView);
            }
        }

        /// <summary>
        /// Raises the garden view's level-up request with pooled event data; the ?. makes this a
        /// no-op when nothing is subscribed.
        /// </summary>
        public static void OnUpgradeButtonClick(BaseGame game, BaseGameView gameView, OutfitInfoView infoView)
        {
            (gameView as GardenGameView).ViewEventOutfitLevelUpRequested?.Invoke(EventDataPool.instance.GetViewEventOutfitLevelUpRequestedData(infoView.OutfitTemplateId));
        }

        public static void OnEquipYouButtonClick(BaseGame game, BaseGameView gameView, OutfitInfoView infoView)
        {
            // Avatar index 0 is the slot the "you" icon is built from in InitializeButtons.
            RequestEquipOutfit(game, infoView, 0);
        }

        public static void OnEquipPartnerButtonClick(BaseGame game, BaseGameView gameView, OutfitInfoView infoView)
        {
            // Avatar index 1 is the partner's slot.
            RequestEquipOutfit(game, infoView, 1);
        }

        /// <summary>
        /// Unequips by calling EquipOutfit with a null template id on the avatar and slot that
        /// currently hold this outfit, then closes the panel. Both guards log and return without
        /// closing when the outfit has no instance or is not equipped.
        /// </summary>
        public static void OnRemoveOutfitButtonClick(BaseGame game, BaseGameView gameView, OutfitInfoView infoView)
        {
            if (game.outfitManager.Get(infoView.OutfitTemplateId) == null)
            {
                SkyDebug.LogError("[OutfitInfoView].OnRemoveOutfitButtonClick Outfit not an instance");
                return;
            }
            int avatarIndex;
            if (game.avatarManager.IsOutfitEquipped(infoView.OutfitTemplateId, out avatarIndex) == false)
            {
                SkyDebug.LogError("[OutfitInfoView].OnRemoveOutfitButtonClick Outfit not equipped: " + infoView.OutfitTemplateId);
                return;
            }

            OutfitTemplate outfitTemplate = OutfitTemplate.GetById(infoView.OutfitTemplateId);
            ((GardenGame)game).EquipOutfit(avatarIndex, outfitTemplate.slot, null);

            infoView.RequestClose();
        }

        /// <summary>
        /// The pulse sequence runs as a coroutine on infoView, so it stops along with the view's
        /// other coroutines.
        /// </summary>
        public static void PlayLevelUpAnim(OutfitInfoView infoView)
        {
            infoView.StartCoroutine(HandlePlayLevelUpAnim(infoView));
        }

        /// <summary>
        /// Stops the outer sequence and every per-transform pulse it started, because all of them
        /// were started on infoView. A transform stopped mid-pulse keeps its current scale, since
        /// the reset to Vector3.one only happens at the end of the pulse coroutine.
        /// </summary>
        public static void StopLevelUpAnim(OutfitInfoView infoView)
        {
            infoView.StopAllCoroutines();
        }

        /// <summary>
        /// The info section is filled from the arguments. InitializeButtons and UpdateAlert instead
        /// read infoView.OutfitTemplateId, ShowTemplateInfoOnly and Outfit, so those properties
        /// must already hold the values being shown.
        /// </summary>
        private static void HandleInitializeNoAnim(BaseGame game, BaseGameView gameView, OutfitInfoView infoView, string outfitTemplateId, bool showTemplateInfoOnly, Outfit outfit)
        {
            infoView.outfitInfo.Initialize(game, gameView, outfitTemplateId, outfit, showTemplateInfoOnly);
            InitializeButtons(game, gameView, infoView);
            UpdateAlert(game, gameView, infoView);
        }

        private static void InitializeButtons(BaseGame game, BaseGameView gameView, OutfitInfoView infoView)
        {
            string outfitTemplateId = infoView.OutfitTemplateId;
            // Template-only mode hides both the button panel and the upgrade button and skips
            // every manager lookup.
            if (infoView.ShowTemplateInfoOnly)
            {
                infoView.buttonsPanel.SetActive(false);
                infoView.upgradeButton.gameObject.SetActive(false);
                return;
            }

            // upgrade
            bool isUnlocked = true;
            if (infoView.Outfit == null)
            {
                isUnlocked = game.outfitManager.IsOutfitUnlocked(outfitTemplateId);
            }

            OutfitTemplate outfitTemplate = OutfitTemplate.GetById(outfitTemplateId);
            // The level comes from the passed instance when there is one, otherwise from the
            // manager. A locked outfit yields a negative level here.
            int lvl = infoView.Outfit == null ? game.outfitManager.GetLvl(outfitTemplateId) : infoView.Outfit.lvl;
            // Below max level the upgrade button stays visible even when leveling is not possible.
            // It switches to the ConditionNotMet state and reads "Unlock" instead of "Upgrade"
            // while the outfit is locked.
            if (outfitTemplate.IsAtMaxLvl(lvl) == false)
            {
                infoView.upgradeButton.gameObject.SetActive(true);
                bool isCanLevelUp = game.outfitManager.IsCanLevelUp(infoView.OutfitTemplateId);
                infoView.upgradeButton.buttonState = (isCanLevelUp ? ButtonState.Enable : ButtonState.ConditionNotMet);
                infoView.upgradeButton.buttonText.SetText(isUnlocked ? I2.Loc.ScriptLocalization.Word.Upgrade : I2.Loc.ScriptLocalization.Word.Unlock, true);
            }
            else
            {
                infoView.upgradeButton.gameObject.SetActive(false);
            }

            if (isUnlocked)
            {
                infoView.buttonsPanel.SetActive(true);

                int avatarIndex;
                // Exactly one side is shown: the remove button when equipped, otherwise both equip
                // buttons. avatarIndex is only read in the equipped branch.
                bool isEquipped = game.avatarManager.IsOutfitEquipped(outfitTemplateId, out avatarIndex);
                infoView.removeOutfitButton.gameObject.SetActive(isEquipped);
                infoView.equipYouButton.gameObject.SetActive(!isEquipped);
                infoView.equipPartnerButton.gameObject.SetActive(!isEquipped);

                if (isEquipped)
                {
                    infoView.avatarIconRemove.Initialize(game, gameView, game.avatarManager.GetByIndex(avatarIndex));
                }
                else
                {
                    infoView.avatarIconYou.Initialize(game, gameView, game.avatarManager.you);
                    infoView.avatarIconPartner.Initialize(game, gameView, game.avatarManager.partner);
                }
            }
            else
            {
                infoView.buttonsPanel.SetActive(false);
            }
        }

        private static void UpdateAlert(BaseGame game, BaseGameView gameView, OutfitInfoView infoView)
        {
            // The alert shows only when no Outfit instance was passed and the template can level
            // up; with an instance it is always off.
            bool isAlert = infoView.Outfit == null ? game.outfitManager.IsCanLevelUp(infoView.OutfitTemplateId) : false;
            infoView.anchorUpgradeAlert.AddOrRemoveChild(isAlert);
        }

        /// <summary>
        /// Unlock is checked through the manager, not through infoView.Outfit. An outfit already
        /// worn by any avatar is refused rather than moved between avatars. Only then is it
        /// equipped into its template's slot.
        /// </summary>
        private static void RequestEquipOutfit(BaseGame game, OutfitInfoView infoView, int avatarIndex)
        {
            if (game.outfitManager.IsOutfitUnlocked(infoView.OutfitTemplateId) == false)
            {
                SkyDebug.LogError("[OutfitInfoView].RequestEquipOutfit Outfit not unlocked");
                return;
            }
            int alreadyEquippedIndex;
            if (game.avatarManager.IsOutfitEquipped(infoView.OutfitTemplateId, out alreadyEquippedIndex) == true)
            {
                SkyDebug.LogError("[OutfitInfoView].RequestEquipOutfit Outfit already equipped: " + infoView.OutfitTemplateId);
                return;
            }

            OutfitTemplate outfitTemplate = OutfitTemplate.GetById(infoView.OutfitTemplateId);
            ((GardenGame)game).EquipOutfit(avatarIndex, outfitTemplate.slot, outfitTemplate.templateId);
        }

        /// <summary>
        /// Fetches one VFX from the pool, then starts pulses 0.1 s apart on the icon, the level,
        /// the primary perk and each active secondary perk. Each pulse runs independently, so
        /// pulses overlap when levelUpScaleTime exceeds 0.1 s. With two secondary perks, the last
        /// pulse starts at 0.4 s.
        /// </summary>
        private static IEnumerator HandlePlayLevelUpAnim(OutfitInfoView infoView)
        {
            float gapTime = 0.1f;

            infoView.levelUpVfxPool.Get();

            UIOutfitInfoIcon iconSubviewUI = infoView.outfitInfo.Find<UIOutfitInfoIcon>();
            infoView.StartCoroutine(HandlePlayLevelUpAnimSingle(iconSubviewUI.transform, infoView.levelUpScaleCurve, infoView.levelUpScaleTime));
            yield return new WaitForSeconds(gapTime);

            UIOutfitInfoLevel levelSubviewUI = infoView.outfitInfo.Find<UIOutfitInfoLevel>();
            infoView.StartCoroutine(HandlePlayLevelUpAnimSingle(levelSubviewUI.transform, infoView.levelUpScaleCurve, infoView.levelUpScaleTime));
            yield return new WaitForSeconds(gapTime);

            UIOutfitInfoPerks infoPerks = infoView.outfitInfo.Find<UIOutfitInfoPerks>();
            infoView.StartCoroutine(HandlePlayLevelUpAnimSingle(infoPerks.primaryPerkText.transform, infoView.levelUpScaleCurve, infoView.levelUpScaleTime));
            yield return new WaitForSeconds(gapTime);

            foreach (GameObject textPerk in infoPerks.secondaryPerkTextPool.GetActiveObjects())
            {
                infoView.StartCoroutine(HandlePlayLevelUpAnimSingle(textPerk.transform, infoView.levelUpScaleCurve, infoView.levelUpScaleTime));
                yield return new WaitForSeconds(gapTime);
            }
        }

        /// <summary>
        /// Each frame scales all three axes by the curve sampled at elapsed/duration. Time is added
        /// after the yield, so the first frame samples 0. With duration 0.5, a frame at elapsed
        /// 0.25 uses curve(0.5). A duration of zero or less skips the loop, and the scale always
        /// ends at one whatever the curve's last value.
        /// </summary>
        private static IEnumerator HandlePlayLevelUpAnimSingle(Transform trans, AnimationCurve animCurve, float duration)
        {
            float elapsedTime = 0.0f;
            while (elapsedTime < duration)
            {
                float scaleValue = animCurve.Evaluate(elapsedTime / duration);
                trans.localScale = new Vector3(scaleValue, scaleValue, scaleValue);
                yield return null;
                elapsedTime += Time.deltaTime;
            }
            trans.localScale = Vector3.one;
        }
    }
}
