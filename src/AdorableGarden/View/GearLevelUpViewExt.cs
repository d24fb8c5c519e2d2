/*
 * Drives the gear level-up screen, where the player picks other equipment in a selection scroller
 * to feed into the shown gear and sees the resulting level and xp before sending a request.
 * Initialize fills the scroller and the gear details from the gear's stored state. Each selection
 * change sums the xp value of the picked items and asks the gear template for the result level and
 * xp. It then refreshes the texts and the upgrade button, and restarts a coroutine that animates
 * the xp bar from the displayed values to the result. DisplayGearLvl and DisplayXp hold what the
 * bar currently shows, while ResultGearLvl and ResultXp hold the previewed target; model events
 * for a finished level-up or removed equipment rebuild both.
 */
using Miraren;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.EventsData;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

namespace Miraren.AdorableGarden.View
{
    public static class GearLevelUpViewExt
    {
        /// <summary>
        /// Gear selection is turned off when the gear is already at max level, because added xp
        /// could not raise it. UpdateGearDetails then resets the display and result values to the
        /// stored gear state.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, GearLevelUpView levelUpView, long gid)
        {
            bool isMaxLvl = levelUpView.GearTemplate.IsAtMaxLvl(levelUpView.Gear.lvl);
            levelUpView.gearScroller.Initialize(game, gameView, gid, enableGearSelect: !isMaxLvl, enableAnimation: true);
            UpdateGearDetails(game, gameView, levelUpView);
            UpdateUpgradeButton(levelUpView);
        }

        /// <summary>
        /// Only raises a request when at least one source item is picked. The model is not touched
        /// here; the outcome returns through OnModelEventGearLvlUp and
        /// OnModelEventEquipementRemoved.
        /// </summary>
        public static void OnLevelUpButtonClick(GardenGame game, GardenGameView gameView, GearLevelUpView levelUpView)
        {
            List<long> sourceGidList = levelUpView.gearScroller.SelectedGearIds;
            if (sourceGidList.Count > 0)
            {
                gameView.ViewEventGearLvlUpRequested?.Invoke(EventDataPool.instance.GetViewEventGearLvlUpRequestedData(
                    levelUpView.Gear.gid,
                    sourceGidList
                ));
            }
        }
        /// <summary>
        /// Recomputes the preview from scratch on every selection change, so deselecting an item
        /// lowers the result again.
        /// </summary>
        public static void OnGearSelectChanged(GardenGame game, GardenGameView gameView, GearLevelUpView levelUpView)
        {
            if (levelUpView == null)
            {
                SkyDebug.LogError("[GearLevelUpView].OnGearSelectChanged levelupView is null");
                return;
            }
            if (levelUpView.gearScroller == null)
            {
                SkyDebug.LogError("[GearLevelUpView].OnGearSelectChanged levelupView.gearScroller is null");
                return;
            }
            Gear baseGear = levelUpView.Gear;

            // A Gear contributes xp based on its own level and accumulated xp, while any other
            // equipment contributes the template's fixed blueprint value.
            IdleNum sourceXpValue = IdleNum.zero;
            if (levelUpView.gearScroller.SelectedGearIds != null)
            {
                foreach (long selectedGid in levelUpView.gearScroller.SelectedGearIds)
                {
                    Equipment selectedEquipment = game.gearManager.GetEquipment(selectedGid);
                    if (selectedEquipment == null)
                    {
                        SkyDebug.LogError("[GearLevelUpView].OnGearSelectChanged selectedEquipment is null: " + selectedGid.ToString());
                        continue;
                    }
                    GearTemplate gearTemplate = GearTemplate.GetById(selectedEquipment.templateId);
                    if(selectedEquipment is Gear)
                    {
                        Gear selectedGear = selectedEquipment as Gear;
                        sourceXpValue += gearTemplate.GetGearXpValue(selectedGear.lvl, selectedGear.xp);
                    }
                    else
                    {
                        sourceXpValue += gearTemplate.GetBlueprintXpValue();
                    }
                }
            }
            SkyDebug.Log("[GearLevelUpViewExt].OnGearSelectChanged About to calculate result");
            int resultGearLvl;
            IdleNum resultGearXp;
            // Turns the base level and xp plus the summed source xp into a resulting level and the
            // xp left over on that level.
            levelUpView.GearTemplate.CalcLvlUpResult(
                baseGear.lvl,
                baseGear.xp,
                sourceXpValue,
                out resultGearLvl,
                out resultGearXp
            );
            SkyDebug.Log("[GearLevelUpViewExt].OnGearSelectChanged Calculated Result");
            levelUpView.ResultGearLvl = resultGearLvl;
            levelUpView.ResultXp = resultGearXp;

            // Once the preview reaches max level, the scroller is made non-interactive so that no
            // more xp can be added.
            bool isMaxLvl = levelUpView.GearTemplate.IsAtMaxLvl(resultGearLvl);
            levelUpView.gearScroller.SetIsInteractable(interactable: !isMaxLvl);
            SetGearLevelTexts(levelUpView, resultGearLvl);
            SkyDebug.Log("[GearLevelUpViewExt].OnGearSelectChanged Set Gear Text");
            UpdateUpgradeButton(levelUpView);
            SkyDebug.Log("[GearLevelUpViewExt].OnGearSelectChanged Updated Upgrade Button");
            // Stops any running animation so that two coroutines never write the bar at once. The
            // new animation starts from DisplayGearLvl and DisplayXp, which may be a mid-animation
            // position, so the bar continues from where it is rather than jumping back.
            if (levelUpView.XpChangeCoroutine != null)
            {
                levelUpView.StopCoroutine(levelUpView.XpChangeCoroutine);
                SkyDebug.Log("[GearLevelUpViewExt].OnGearSelectChanged Stopped Xp Coroutine");
            }
            levelUpView.XpChangeCoroutine = levelUpView.StartCoroutine(PlayXpChange(levelUpView, levelUpView.DisplayGearLvl, levelUpView.DisplayXp,
                resultGearLvl, resultGearXp));
            SkyDebug.Log("[GearLevelUpViewExt].OnGearSelectChanged Started new coroutine");
        }

        /// <summary>
        /// Events for other gears are ignored. After a level-up the stored gear already holds the
        /// new level, so UpdateGearDetails shows it with no preview gain, and picking stays enabled
        /// only below max level.
        /// </summary>
        public static void OnModelEventGearLvlUp(GardenGame game, GardenGameView gameView, GearLevelUpView levelUpView, ModelEventGearLvlUpData eventData)
        {
            if(eventData.gid == levelUpView.Gear.gid)
            {
                UpdateGearDetails(game, gameView, levelUpView);
                bool isMaxLvl = levelUpView.GearTemplate.IsAtMaxLvl(eventData.newLvl);
                levelUpView.gearScroller.SetIsInteractable(interactable: !isMaxLvl);
            }
        }

        /// <summary>
        /// Re-initializes the scroller without animation so that removed items drop out of the
        /// list. Selection is allowed only if the gear's stored level is still below max.
        /// </summary>
        public static void OnModelEventEquipementRemoved(GardenGame game, GardenGameView gameView, GearLevelUpView levelUpView, ModelEventEquipementRemovedData eventData)
        {
            Gear gear = levelUpView.Gear;
            bool isMaxLvl = levelUpView.GearTemplate.IsAtMaxLvl(levelUpView.Gear.lvl);
            levelUpView.gearScroller.Initialize(game, gameView, gear.gid, enableGearSelect: !isMaxLvl, enableAnimation: false);
            UpdateUpgradeButton(levelUpView);
        }

        /// <summary>
        /// Shows the gear with no preview gain: the level text has no "+N" suffix, the bar shows
        /// only the stored xp, and the result equals the current state until the next selection
        /// change.
        /// </summary>
        private static void UpdateGearDetails(GardenGame game, GardenGameView gameView, GearLevelUpView levelUpView)
        {
            Gear gear = levelUpView.Gear;

            levelUpView.gearInfo.Initialize(game, gameView, gear.gid);

            SetGearLevelTexts(levelUpView, gear.lvl);

            SetGearXpDisplay(levelUpView, gear.lvl, gear.xp);

            levelUpView.ResultGearLvl = gear.lvl;
            levelUpView.ResultXp = gear.xp;
        }

        /// <summary>
        /// The level-up button is usable only while at least one source is selected; a null list
        /// counts as empty.
        /// </summary>
        private static void UpdateUpgradeButton(GearLevelUpView levelUpView)
        {
            List<long> selectedGids = levelUpView.gearScroller.SelectedGearIds;
            if (selectedGids == null || selectedGids.Count == 0)
            {
                levelUpView.levelUpButton.buttonState = ButtonState.Disabled;
                return;
            }
            levelUpView.levelUpButton.buttonState = ButtonState.Default;
        }

        /// <summary>
        /// Level numbers are shown one-based, so stored level 2 displays as "Level 3". If the
        /// preview is level 4, the suffix "+2" is appended in the gain colour. The perk line shows
        /// the current level's primary effect plus the increase in dropCount at the preview level.
        /// </summary>
        private static void SetGearLevelTexts(GearLevelUpView levelUpView, int gearLvl)
        {
            // The same colour is used for both the level and the perk gain suffixes.
            Color addColor = new Color(0.251f, 0.690f, 0.255f);
            Gear gear = levelUpView.Gear;
            GearTemplate gearTemplate = levelUpView.GearTemplate;
            using (StringBuild sb = StringBuild.Get())
            {
                sb.Append(new StringParamLoc(ScriptLocalization.Common.LevelNum, gear.lvl + 1));
                if(gearLvl > gear.lvl)
                {
                    int addLvl = gearLvl - gear.lvl;
                    sb.Append(" ")
                      .Append(new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.AddCount, addLvl), addColor));
                }
                levelUpView.levelText.SetText(sb.ToString());
            }
            using (StringBuild sb = StringBuild.Get())
            {
                LootChest primaryEfx = gearTemplate.GetPrimaryEfx(gear.lvl);
                sb.Append(GearUtil.GetGearPerkDescription(primaryEfx));
                if (gearLvl > gear.lvl)
                {
                    LootChest resultPrimaryEfx = gearTemplate.GetPrimaryEfx(gearLvl);
                    IdleNum dropBonusDiff = resultPrimaryEfx.dropCount - primaryEfx.dropCount;
                    if (dropBonusDiff > IdleNum.zero)
                    {
                        // The dropCount difference is shown as a whole percentage: a difference of
                        // 0.05 becomes 5.
                        int diff = Mathf.RoundToInt((float)(double)dropBonusDiff * 100);
                        sb.Append(" ")
                          .Append(new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.AddPercent, diff), addColor));
                    }           
                }
                levelUpView.primaryPerkText.SetText(sb.ToString());
            }
            // The selection hint switches between a prompt and the number of picked items.
            int selectedCount = levelUpView.gearScroller.SelectedGearIds.Count;
            if (selectedCount == 0)
            {
                levelUpView.selectDescText.SetText(ScriptLocalization.Gear.SelectItems);
                return;
            }
            levelUpView.selectDescText.SetText(new StringParamLoc(ScriptLocalization.Gear.SelectedItemCount, selectedCount));
        }

        /// <summary>
        /// Records what the bar now shows and draws it in two layers: layer 0 holds the gear's
        /// stored xp, and layer 1 holds xp gained on top of it. Values pass through double and
        /// long, so fractions are dropped before reaching the bar.
        /// </summary>
        private static void SetGearXpDisplay(GearLevelUpView levelUpView, int gearLvl, IdleNum xp)
        {
            levelUpView.DisplayGearLvl = gearLvl;
            levelUpView.DisplayXp = xp;
            Gear gear = levelUpView.Gear;
            GearTemplate gearTemplate = levelUpView.GearTemplate;
            // At max level there is no next threshold, so the bar is set to a value of 1 against a
            // max of 1.
            if (gearTemplate.IsAtMaxLvl(gearLvl))
            {
                levelUpView.xpBar.UpdateMaxValue(0, 1, true);
                levelUpView.xpBar.UpdateValue(0, 1, true);
                return;
            }
            IdleNum xpToNextLvl = gearTemplate.GetXpToNextLvl(gearLvl);
            levelUpView.xpBar.UpdateMaxValue(0, (float)(long)(double)xpToNextLvl, true);
            // On the stored level, layer 1 shows only the extra xp. For example, stored xp 40 and
            // shown xp 70 give layer 0 a value of 40 and layer 1 a value of 30. A gain that is not
            // positive leaves layer 1 at 0.
            if (gearLvl == gear.lvl)
            {
                levelUpView.xpBar.UpdateValue(0, (float)(long)(double)gear.xp, true);
                IdleNum resultXpBar = xp - gear.xp;
                if (resultXpBar > IdleNum.zero)
                {
                    levelUpView.xpBar.UpdateValue(1, (float)(long)(double)resultXpBar, true);
                    return;
                }
                levelUpView.xpBar.UpdateValue(1, 0, true);
                return;
            }
            // On any higher level, every point of xp came from the sources, so layer 0 is empty
            // and layer 1 holds all of it.
            levelUpView.xpBar.UpdateValue(0, 0, true);
            levelUpView.xpBar.UpdateValue(1, (float)(long)(double)xp, true);
        }

        /// <summary>
        /// Animates the bar between two level and xp positions over 0.15 seconds. First it totals
        /// the xp distance across level thresholds, then it moves at a constant rate, rolling the
        /// level over each threshold.
        /// </summary>
        private static System.Collections.IEnumerator PlayXpChange(GearLevelUpView levelUpView, int oldLvl, IdleNum oldXp,
            int newLvl, IdleNum newXp)
        {
            GearTemplate gearTemplate = levelUpView.GearTemplate;
            float duration = 0.15f;
            IdleNum xpDiff = IdleNum.zero;
            // Upward example, with thresholds of 100 at level 2 and 200 at level 3: going from
            // level 2 xp 80 to level 4 xp 30 adds 100-80=20, then 200, then 30, for 250 in total.
            // The downward branch sums the same path and negates it, giving -250.
            if (newLvl > oldLvl)
            {
                for (int lvl = oldLvl; lvl < newLvl; ++lvl)
                {
                    xpDiff += gearTemplate.GetXpToNextLvl(lvl);
                    if(lvl == oldLvl)
                    {
                        xpDiff -= oldXp;
                    }
                }
                xpDiff += newXp;
            }
            else if(newLvl < oldLvl)
            {
                for (int lvl = newLvl; lvl < oldLvl; ++lvl)
                {
                    xpDiff += gearTemplate.GetXpToNextLvl(lvl);
                    if (lvl == newLvl)
                    {
                        xpDiff -= newXp;
                    }
                }
                xpDiff += oldXp;
                xpDiff *= -1;
            }
            else
            {
                xpDiff = newXp - oldXp;
            }

            // Speed is in xp per second, so scaling by Time.deltaTime each frame covers the whole
            // distance in about the set duration.
            IdleNum speed = xpDiff / duration;
            int curLvl = oldLvl;
            IdleNum curXp = oldXp;
            float elapsedTime = 0;
            while (elapsedTime < duration)
            {
                // Draws the current position before yielding, so the first frame shows the
                // starting point.
                SetGearXpDisplay(levelUpView, curLvl, curXp);
                yield return null;
                elapsedTime += Time.deltaTime;
                curXp += speed * Time.deltaTime;
                if (newLvl > oldLvl)
                {
                    // Carries overflow into the next level until xp fits under that level's
                    // threshold. At max level it stops without subtracting.
                    IdleNum xpNextLvl = gearTemplate.GetXpToNextLvl(curLvl);
                    while (curXp > xpNextLvl)
                    {
                        curLvl++;
                        if (curLvl >= gearTemplate.GetMaxLvl())
                        {
                            break;
                        }
                        curXp -= xpNextLvl;
                        xpNextLvl = gearTemplate.GetXpToNextLvl(curLvl);
                    }                 
                }else if(newLvl < oldLvl)
                {
                    // Going down, negative xp borrows the threshold of the level below. The loop
                    // stops if the level drops below 0.
                    while ((double)curXp < 0)
                    {
                        curLvl--;
                        if(curLvl < 0)
                        {
                            break;
                        }
                        IdleNum xpPrevLvl = gearTemplate.GetXpToNextLvl(curLvl);
                        curXp += xpPrevLvl;
                    }
                }
            }
            // Frame steps rarely land exactly on the target, so the bar snaps to the exact result.
            // Clearing the handle means OnGearSelectChanged will not try to stop a coroutine that
            // has already ended.
            SetGearXpDisplay(levelUpView, newLvl, newXp);
            levelUpView.XpChangeCoroutine = null;
        }

    }
}
