/*
 * Drives a fairy's detail panel. OnInitialize fills the info header, bonus lines and unlock
 * requirements, then puts the upgrade button in level-up or unlock mode. The button, its animation
 * and an alert badge are enabled only when the owned shard count covers the cost read from the
 * settings. OnUpgradeButtonClick repeats those shard checks before asking the game to upgrade or
 * unlock the fairy, and shows floating text when it refuses. Shard and upgrade events for the
 * shown fairy rebuild the panel through OnInitialize; an unlock event closes it.
 */
using I2.Loc;
using Miraren.Loot;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class FairyInfoViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, FairyInfoView view, string fairyId)
        {
            // The template data holds rarity and requirements, while the runtime fairy holds the
            // level; the level is read only on the unlocked branch.
            FairyUnitData data = FairyUnitData.GetById(fairyId);
            Fairy fairy = game.fairyManager.GetFairy(fairyId);

            view.fairyInfo.Initialize(game, gameView, fairyId);

            // Bonus
            InitializeBonusTexts(game, gameView, view, fairyId);

            // Unlock Requirements
            ViewUtil.DisplayUnlockRequirements(game, data.unlockRequirements, view.reqTextPool);

            CoreGameSettings settings = CoreGameSettings.GetSettings();

            // Upgrade Button
            UIButton upgradeButton = view.upgradeButton;
            // Counted once and shared by both branches below.
            int ownedShards = game.CountFairyShards(fairyId);
            if (game.fairyManager.IsFairyUnlocked(fairyId))
            {
                upgradeButton.buttonText?.SetText(ScriptLocalization.Common.LevelUp);
                int shardsToNextLevel = settings.GetFairyShardsToNextLevel(data.rarity, fairy.lvl);
                int fairyMaxLvl = settings.GetFairyMaxLvl();
                // Maxing out disables the button even when shards suffice. For example, a fairy at
                // level 10 with max 10 is disabled, and so is one holding 8 shards against a cost
                // of 10.
                if (fairy.lvl >= fairyMaxLvl || ownedShards < shardsToNextLevel)
                {

                    // Button state, pulse animation and alert badge are switched together, all off
                    // here and all on in the branches that enable the button.
                    upgradeButton.buttonState = ButtonState.Disabled;
                    view.upgradeButtonAnim.enabled = false;
                    view.anchorUpgradeAlert.RemoveChild();
                }
                else
                {
                    upgradeButton.buttonState = ButtonState.Normal;
                    view.upgradeButtonAnim.enabled = true;
                    view.anchorUpgradeAlert.AddChild();
                }
            }
            else
            {
                upgradeButton.buttonText?.SetText(ScriptLocalization.Fairy.Unlock);
                // For a locked fairy the shard cost depends only on rarity, not on level.
                int shardToUnlock = settings.GetFairyShardsToUnlock(data.rarity);
                if (ownedShards >= shardToUnlock)
                {
                    upgradeButton.buttonState = ButtonState.Normal;
                    view.upgradeButtonAnim.enabled = true;
                    view.anchorUpgradeAlert.AddChild();
                }
                else
                {
                    upgradeButton.buttonState = ButtonState.Disabled;
                    view.upgradeButtonAnim.enabled = false;
                    view.anchorUpgradeAlert.RemoveChild();
                }

                // With zero shards, an extra star-requirement line is appended to the same
                // reqTextPool that DisplayUnlockRequirements just filled.
                if (ownedShards <= 0)
                {
                    // Not owning shards yet, show stars required
                    TextUtil.TextSpriteData textIcons = TextUtil.TextSprites;
                    // The message is built from the star sprite tag and the fairy's starsReq,
                    // formatted by StringUtil.ToString.
                    StringParamLoc unlockReq = new StringParamLoc(ScriptLocalization.Fairy.UnlockReq,
                        textIcons.Star, StringUtil.ToString(data.starsReq, null, false, 2.2f));
                    view.reqTextPool.Get<UIDescriptionView>().descText?.SetText(unlockReq);
                }
            }
        }

        public static void OnUpgradeButtonClick(CoreGame game, CoreGameView gameView, FairyInfoView view, string fairyId)
        {
            // A missing game or empty id ends the click silently, with no floating text.
            if ((game == null) || string.IsNullOrEmpty(fairyId))
            {
                return;
            }

            Fairy fairy = game.fairyManager.GetFairy(fairyId);
            FairyUnitData data = FairyUnitData.GetById(fairyId);

            // Upgrade cost
            CoreGameSettings settings = CoreGameSettings.GetSettings();

            int ownedShards = game.CountFairyShards(fairyId);
            if (game.fairyManager.IsFairyUnlocked(fairyId))
            {
                int shardsToNextLevel = settings.GetFairyShardsToNextLevel(data.rarity, fairy.lvl);
                int fairyMaxLvl = settings.GetFairyMaxLvl();
                // The max-level check comes first, so a maxed fairy shows the maxed message even
                // when it also lacks shards.
                if (fairy.lvl >= fairyMaxLvl)
                {
                    UIUtil.AddFloatingText((StringParamLoc)ScriptLocalization.Common.LevelMaxed, 1.5f, 1, view.upgradeButton.transform.position);
                    return;
                }
                else if (ownedShards < shardsToNextLevel)
                {
                    UIUtil.AddFloatingText(new StringParamLoc(ScriptLocalization.Common.NotEnough,
                        ScriptLocalization.Fairy.Shards),
                        1.5f, 1, view.upgradeButton.transform.position);
                    return;
                }
                // Nothing here refreshes the panel; OnModelEventFairyUpgraded rebuilds it when an
                // upgrade event for this fairy arrives.
                game.ConsumeCostAndUpgradeFairy(fairyId);
            }
            else
            {
                // The unlock decision is left to the game's IsCanUnlockFairy instead of the shard
                // comparison OnInitialize uses for the button state.
                if (game.IsCanUnlockFairy(fairyId))
                {
                    game.UnlockFairy(fairyId);
                }
                else
                {
                    UIUtil.AddFloatingText(new StringParamLoc(ScriptLocalization.Common.NotEnough,
                        ScriptLocalization.Fairy.Shards),
                        1.5f, 1, view.upgradeButton.transform.position);
                }
            }
        }

        public static void OnModelEventFairyShardUpdated(CoreGame game, CoreGameView gameView, FairyInfoView view, ModelEventFairyShardUpdatedData eventData)
        {
            // Events for other fairies are ignored; a null eventData compares as null and does not
            // match an id.
            if (eventData?.fairyId == view.FairyId)
            {
                OnInitialize(game, gameView, view, view.FairyId);
            }
        }

        public static void OnModelEventFairyUnlocked(CoreGame game, CoreGameView gameView, FairyInfoView view, ModelEventFairyUnlockedData eventData)
        {
            // Closes on any unlock event without checking which fairy it was for.
            view.Close();
        }

        public static void OnModelEventFairyUpgraded(CoreGame game, CoreGameView gameView, FairyInfoView view, ModelEventFairyUpgradedData eventData)
        {
            if (eventData?.fairyId == view.FairyId)
            {
                // The panel is rebuilt first, then a level-up effect instance is taken from its
                // pool.
                OnInitialize(game, gameView, view, view.FairyId);

                // Play level up vfx
                view.levelUpVfxPool.Get();
            }
        }

        private static void InitializeBonusTexts(CoreGame game, CoreGameView gameView, FairyInfoView view, string fairyId)
        {
            // Releasing first keeps repeated rebuilds from the event handlers from stacking
            // duplicate bonus lines.
            view.bonusTextPool.ReleaseAll();

            var fairyData = FairyUnitData.GetById(fairyId);

            var fairy = game.fairyManager.GetFairy(fairyId);
            // A fairy not yet owned is shown at level 1.
            int fairyLvl = fairy?.lvl ?? 1;
            // The next level is clamped to the max, so at max both levels match. For example,
            // level 10 with max 10 gives next 10 and no next-level bonus.
            int nextFairyLvl = Mathf.Min(fairyLvl + 1, CoreGameSettings.GetSettings().GetFairyMaxLvl());
            // chest bonus
            var chestBonus = fairyData.GetBonus(fairyLvl);
            if (chestBonus != null)
            {
                LootData.Chest nextChestBonus = null;
                if (fairy != null)
                {
                    // A next bonus is looked up only for an owned fairy below max; otherwise it
                    // stays null when passed to GetBonusString.
                    nextChestBonus = fairyLvl < nextFairyLvl ? fairyData.GetBonus(nextFairyLvl) : null;
                }

                if (chestBonus != null)
                {
                    view.bonusTextPool.Get<UIDescriptionView>().descText?.SetText(chestBonus.GetBonusString(nextChestBonus));
                }
            }

            // buff bonus
            if (!string.IsNullOrEmpty(fairyData.buffId))
            {
                // The buff line is added only when the buff has a dynamic tooltip.
                var dynTool = BuffManagerCore.GetDynamicTooltip(fairyData.buffId);
                if (dynTool != null)
                {
                    var unit = game.GetUnitByTemplateId(fairyId);
                    var textView = view.bonusTextPool.Get<UIDescriptionView>();
                    if (fairy == null)
                    {
                        // An unowned fairy gets a context with no unit and level 1 as both its
                        // current and next level.
                        textView.descText?.SetText(dynTool.ToDynamicString(DynamicTooltip.CreateContext(null, 1, 1)));
                    }
                    else
                    {
                        // An owned fairy uses its runtime unit and its current and clamped next
                        // levels.
                        textView.descText?.SetText(dynTool.ToDynamicString(DynamicTooltip.CreateContext(unit, fairyLvl, nextFairyLvl)));
                    }
                }
            }
        }
    }
}
