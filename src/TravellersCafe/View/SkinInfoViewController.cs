/*
 * Drives the skin detail popup. OnInitialize sets the upgrade button's label (Upgrade or Unlock),
 * its enabled state and alert badge, and the equip button's visibility, all from shard counts, the
 * skin model and the owning staff. The click handlers work through CoreGame and, when the action
 * cannot go ahead, show a floating message at the upgrade button. The model-event handlers react
 * only to events for the skin this view shows: they rerun OnInitialize, or close the view when the
 * skin gets equipped. Owned skins compare shards against the next-level cost, and locked skins
 * compare them against the unlock cost.
 */
using I2.Loc;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class SkinInfoViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SkinInfoView view, string skinId)
        {
            var skin = TravellersCafe.Template.SkinData.GetSkinDataById(skinId);
            // skinModel is only read in the unlocked branch, where the skin is known to exist.
            var skinModel = game.skinsManager.GetSkin(skinId);
            view.skinInfo.Initialize(game, gameView, skinId);

            var staffModel = game.staffManager.Get(skin.staffTemplateId);

            var settings = CoreGameSettings.GetSettings();

            var upgradeButton = view.upgradeButton;
            var equipButton = view.equipButton;

            var shardCount = game.CountSkinShards(skinId);
            var skinIsUnlocked = game.skinsManager.IsSkinUnlocked(skinId);
            if (skinIsUnlocked)
            {
                var costCount = settings.GetSkinShardsToNextLevel(skin.rarity, (int)skinModel.lvl);
                int maxLvl = settings.GetSkinsMaxLvl(skin.rarity);
                // Even if the shards cover costCount, a maxed skin still gets a disabled button
                // because of this flag.
                bool isSkinReachedMaxLvl = skinModel.lvl >= maxLvl;
                if (upgradeButton != null)
                {
                    upgradeButton.buttonText?.SetText(ScriptLocalization.Word.Upgrade);
                    // Skins that cannot level have the button hidden, but its state and badge are
                    // still set below.
                    upgradeButton.gameObject.SetActive(skin.isCanLevel);
                    // Example: with a cost of 10, 7 shards leave the button disabled and remove
                    // the badge; 12 shards on a skin below max enable it and add the badge.
                    if (isSkinReachedMaxLvl || shardCount < costCount)
                    {
                        upgradeButton.buttonState = ButtonState.Disabled;
                        view.anchorUpgradeAlert.RemoveChild();
                    }
                    else
                    {
                        upgradeButton.buttonState = ButtonState.Normal;
                        view.anchorUpgradeAlert.AddChild();
                    }
                }

                if (equipButton != null)
                {
                    if (staffModel != null)
                    {
                        // Equip is offered only when the staff is owned and this skin is not
                        // already the one it wears.
                        if (staffModel.skinId == skinId)
                            equipButton.gameObject.SetActive(false);
                        else
                            equipButton.gameObject.SetActive(true);
                    }
                    else
                        equipButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (upgradeButton != null)
                {
                    // For a locked skin the same button becomes Unlock; its visibility is left as
                    // it was.
                    upgradeButton.buttonText?.SetText(ScriptLocalization.Skin.Unlock);
                    var unlockCost = settings.GetSkinShardsToUnlock(skin.rarity);
                    if (shardCount >= unlockCost)
                    {
                        upgradeButton.buttonState = ButtonState.Normal;
                        view.anchorUpgradeAlert.AddChild();
                    }
                    else
                    {
                        upgradeButton.buttonState = ButtonState.Disabled;
                        view.anchorUpgradeAlert.RemoveChild();
                    }
                }

                // A locked skin cannot be equipped, so the button is always hidden here.
                if (equipButton != null)
                    equipButton.gameObject.SetActive(false);
            }
        }

        public static void OnUpgradeButtonClick(CoreGame game, CoreGameView gameView, SkinInfoView view,
            string skinId)
        {
            // A null game or empty id makes the click do nothing.
            if (game == null
                || string.IsNullOrEmpty(skinId))
                return;

            var skinModel = game.skinsManager.GetSkin(skinId);
            var skin = TravellersCafe.Template.SkinData.GetSkinDataById(skinId);
            var settings = CoreGameSettings.GetSettings();
            var shardCount = game.CountSkinShards(skinId);
            if (game.skinsManager.IsSkinUnlocked(skinId))
            {
                var costCount = settings.GetSkinShardsToNextLevel(skin.rarity, (int)skinModel.lvl);
                int maxLvl = settings.GetSkinsMaxLvl(skin.rarity);
                // Max level is checked before cost, so a maxed skin always shows the level-maxed
                // text, whatever its shards.
                if (skinModel.lvl >= maxLvl)
                {
                    UIUtil.AddFloatingText((StringParamLoc)ScriptLocalization.Common.LevelMaxed,
                        position: view.upgradeButton.transform.position);
                    return;
                }

                if (shardCount < costCount)
                {
                    UIUtil.AddFloatingText(
                        new StringParamLoc(ScriptLocalization.Common.NotEnough, ScriptLocalization.Skin.Shards),
                        position: view.upgradeButton.transform.position);
                    return;
                }
                else
                {
                    // Nothing is refreshed here; the view updates when OnModelEventSkinUpgraded
                    // arrives for this skin.
                    game.ConsumeCostAndUpgradeSkin(skinId);
                }
            }
            else
            {
                if (game.IsCanUnlockSkin(skinId))
                {
                    // A freshly unlocked skin is put on its staff right away.
                    game.UnlockSkin(skinId);
                    game.EquipSkin(skin.staffTemplateId, skin.templateId);
                }
                else
                {
                    // When IsCanUnlockSkin refuses, this branch tells the player why: too few
                    // shards, or enough shards but the staff is not owned.
                    var costCount = settings.GetSkinShardsToUnlock(skin.rarity);
                    if (shardCount < costCount)
                    {
                        UIUtil.AddFloatingText(
                            new StringParamLoc(ScriptLocalization.Common.NotEnough,
                                ScriptLocalization.Skin.Shards),
                            position: view.upgradeButton.transform.position);
                        return;
                    }
                    else
                    {
                        var staffModel = game.staffManager.Get(skin.staffTemplateId);
                        // If the shards suffice and the staff exists, the refusal has some other
                        // cause and no message is shown.
                        if (staffModel == null)
                            UIUtil.AddFloatingText((StringParamLoc)ScriptLocalization.Staff.Locked,
                                position: view.upgradeButton.transform.position);
                    }
                }
            }
        }

        public static void OnEquipButtonClick(CoreGame game, CoreGameView gameView, SkinInfoView view, string skinId)
        {
            var skin = TravellersCafe.Template.SkinData.GetSkinDataById(skinId);
            var staffModel = game.staffManager.Get(skin.staffTemplateId);
            if (staffModel != null && game.skinsManager.IsSkinUnlocked(skinId))
            {
                // Clicking equip on the skin already worn calls EquipSkin without a skin id; this
                // is the only call here that leaves it out.
                if (staffModel.skinId == skinId)
                {
                    game.EquipSkin(skin.staffTemplateId);
                }
                else
                    game.EquipSkin(skin.staffTemplateId, skinId);
            }
        }

        public static void OnModelEventSkinShardUpdated(CoreGame game, CoreGameView gameView, SkinInfoView view,
            ModelEventSkinShardUpdatedData eventData)
        {
            // Events for other skins are ignored; a null event gives a null id, which never
            // matches a non-null SkinId.
            if (eventData?.skinId == view.SkinId)
                OnInitialize(game, gameView, view, view.SkinId);
        }

        public static void OnModelEventSkinEquipped(CoreGame game, CoreGameView gameView, SkinInfoView view,
            ModelEventSkinEquippedData eventData)
        {
            // The view closes as soon as this skin becomes the newly equipped one, including right
            // after an unlock click.
            if (eventData?.newSkinId == view.SkinId)
            {
                view.Close();
            }
        }

        /// <summary>
        /// No refresh happens on unlock here.
        /// </summary>
        public static void OnModelEventSkinUnlocked(CoreGame game, CoreGameView gameView, SkinInfoView view,
            ModelEventSkinUnlockedData eventData)
        {
        }

        public static void OnModelEventSkinUpgraded(CoreGame game, CoreGameView gameView, SkinInfoView view,
            ModelEventSkinUpgradedData eventData)
        {
            if (eventData?.skinId == view.SkinId)
            {
                // The view is refreshed first, then the level-up effect is taken from the pool.
                OnInitialize(game, gameView, view, view.SkinId);
                view.levelUpVfxPool.Get();
            }
        }
    }
}
