/*
 * Shows a timed banner for automatic upgrade results and does nothing when upgrades are manual.
 * Floor unlocks and perk level-ups use the major panel, and floor level-ups use the minor panel
 * with the old and new levels. Display picks the panel by whether an old value is given and
 * restarts that panel's own coroutine, so a major and a minor banner can be on screen together.
 * HandleDisplay triggers the show animation, waits the display time, triggers the hide animation,
 * waits for its "Done" state and then deactivates the panel.
 */
using System.Collections;
using UnityEngine;
using I2.Loc;

using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View {
  public static class UIUpgradeResultExt {
    /// <summary>
    /// Major banners stay up for 2.5 seconds and minor ones for 2 seconds, counted before the hide
    /// animation begins.
    /// </summary>
    private const float MajorDisplayTime = 2.5f;
    private const float MinorDisplayTime = 2.0f;
    private static Color MajorSpecialColor = new Color(1, 0.416f, 0.027f, 1);
    private static Color MinorSpecialTextColor = new Color(1, 0.867f, 0.318f, 1);


    public static void OnInitialize(GardenGame game, GardenGameView gameView, UIUpgradeResult upgradeResult) {
      upgradeResult.majorPanel.SetActive(false);
      upgradeResult.minorPanel.SetActive(false);
    }

    #region Event Processing

    public static void OnModelEventFloorLvlUp(
      GardenGame game, GardenGameView gameView, UIUpgradeResult upgradeResult,
      ModelEventFloorLvlUpData eventData
    ) {
      if (ConfigUtilExt.IsUpgradeManual()) {
        return;
      }

      string upgradeDesc = CropTemplate.GetCropById(eventData.floorId).name;
      string msgFront = string.Empty;
      string oldVal = null;
      string newVal = null;
      // A negative old level marks an unlock. It gets no values, so Display sends it to the major
      // panel.
      if (eventData.oldLvl < 0) {
        msgFront = new StringParamLoc(ScriptLocalization.Perks.ValueUnlocked,
          new StringParamLoc((StringParamLoc)upgradeDesc, MajorSpecialColor)
        );
      }
      else {
        msgFront = new StringParamLoc(ScriptLocalization.Perks.ValueLevelUp,
          new StringParamLoc((StringParamLoc)upgradeDesc, MinorSpecialTextColor)
        );
        // Levels are zero-based, so going from 2 to 3 in the model shows "3" to "4".
        oldVal = (eventData.oldLvl + 1).ToString();
        newVal = (eventData.newLvl + 1).ToString();
      }
      Display(upgradeResult, msgFront, oldVal, newVal);
    }

    public static void OnModelEventFloorPerkLvlUp(
      GardenGame game, GardenGameView gameView, UIUpgradeResult upgradeResult,
      ModelEventFloorPerkLvlUpData eventData
    ) {
      if (ConfigUtilExt.IsUpgradeManual()) {
        return;
      }

      string msgFront = string.Empty;
      string oldVal = null;
      string newVal = null;
      GardenTemplate gardenTmpl = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
      CropTemplate cropTmpl = CropTemplate.GetCropById(eventData.floorId);
      // The perk definition is indexed by the new level, so newPerkLvl must be inside that floor's
      // definitions for this perk type.
      var parsedPerk = gardenTmpl.GetFloorDefById(eventData.floorId).GetPerkDefBySpecType(eventData.perkSpecType)[eventData.newPerkLvl];
      IdleNum parsedPerkVal = parsedPerk.perk.dropCount;

      switch (eventData.perkSpecType) {
        case SpecType.PerkMoveSpeed: {
          msgFront = new StringParamLoc(ScriptLocalization.Perks.Perk_MvSpd,
            new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.Multiplier, parsedPerkVal), MajorSpecialColor)
          );
          break;
        }
        case SpecType.PerkMoreCoins: {
          msgFront = new StringParamLoc(ScriptLocalization.Perks.Perk_MaxCoins,
            new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.AddCount, parsedPerk.perk.dropLvl), MajorSpecialColor)
          );
          break;
        }
        case SpecType.PerkGardener: {
          msgFront = new StringParamLoc(ScriptLocalization.Perks.Perk_Gardener,
            new StringParamLoc(cropTmpl.name, MajorSpecialColor), new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.AddCount, parsedPerkVal), MajorSpecialColor)
          );
          break;
        }
        // Harvest speed is shown as the inverse of the stored value: a value of 0.5 displays as a
        // multiplier of 2.
        case SpecType.PerkHarvestSpeed: {
          msgFront = new StringParamLoc(ScriptLocalization.Perks.Perk_Crop_HarvestSpd,
            new StringParamLoc(cropTmpl.name, MajorSpecialColor), new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.Multiplier, 1d/parsedPerkVal), MajorSpecialColor)
          );
          break;
        }
        case SpecType.PerkMoneyValue: {
          msgFront = new StringParamLoc(ScriptLocalization.Perks.Perk_Crop_Value,
            new StringParamLoc(cropTmpl.name, MajorSpecialColor), new StringParamLoc(new StringParamLoc(ScriptLocalization.Common.Multiplier, parsedPerkVal), MajorSpecialColor)
          );
          break;
        }
      }
      
      // Perk messages never set old and new values, so every supported perk goes to the major
      // panel. An unsupported perk type leaves the message empty and raises an exception.
      if (!string.IsNullOrEmpty(msgFront)) {
        Display(upgradeResult, msgFront, oldVal, newVal);
      }
      else {
        throw new UnityException($"[UIUpgradeResultExt] OnModelEventFloorPerkLvlUp Unsupported perk type: {eventData.perkSpecType}");
      }
    }

    /// <summary>
    /// Starting a banner of the same kind stops the earlier coroutine first. The panel stays active
    /// and the new run triggers its show animation again, which resets the timer.
    /// </summary>
    private static void Display(UIUpgradeResult upgradeResult, string desc, string oldVal, string newVal) {
      if (string.IsNullOrEmpty(oldVal)) {
        if (upgradeResult.MajorCoroutine != null) {
          upgradeResult.StopCoroutine(upgradeResult.MajorCoroutine);
        }
        upgradeResult.MajorCoroutine = upgradeResult.StartCoroutine(HandleDisplay(upgradeResult, desc, oldVal, newVal, MajorDisplayTime));
      }
      else {
        if (upgradeResult.MinorCoroutine != null) {
          upgradeResult.StopCoroutine(upgradeResult.MinorCoroutine);
        }
        upgradeResult.MinorCoroutine = upgradeResult.StartCoroutine(HandleDisplay(upgradeResult, desc, oldVal, newVal, MinorDisplayTime));
      }
    }

    private static IEnumerator HandleDisplay(UIUpgradeResult upgradeResult, string desc, string oldVal, string newVal, float displayTime) {
      // The major panel and animator are the defaults; the minor branch swaps in both.
      GameObject panel = upgradeResult.majorPanel;
      Animator anim = upgradeResult.majorAnim;
      if (string.IsNullOrEmpty(oldVal)) {
        panel = upgradeResult.majorPanel;
        upgradeResult.majorText.SetText(desc);
      }
      else {
        panel = upgradeResult.minorPanel;
        anim = upgradeResult.minorAnim;
        upgradeResult.minorDescText.SetText(desc);
        upgradeResult.minorOldValText.SetText(oldVal);
        upgradeResult.minorNewValText.SetText(newVal);
      }
      panel.SetActive(true);
      anim.SetTrigger("Display");
      yield return new WaitForSeconds(displayTime);
      anim.SetTrigger("Hide");
      // The panel is deactivated only once the animator reaches a state tagged "Done", so the hide
      // animation finishes first.
      yield return ViewAnimUtil.WaitForAnimStateTag(anim, "Done");
      panel.SetActive(false);
    }

    #endregion
  }
}
