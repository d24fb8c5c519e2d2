/*
 * Drives the heads-up button that buys the game's cached automatic upgrade, either a floor
 * level-up or a floor perk, with soft currency. OnInitialize shows or hides the button, fills in
 * its level, cost and thumbnail, and sets its affordable look; the two model-event handlers run it
 * again when the option or the currency changes. Pressing saves the camera's scroll position, and
 * each tick while held asks for one upgrade for as long as the player can pay. Release, or running
 * out of money, starts a coroutine that scrolls the camera back to the saved spot. The button's
 * fields carry the saved position, that coroutine and the thumbnail renders per floor between
 * calls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.View {
  public static class AutoUpgradeHudButtonExt {
    /// <summary>
    /// When upgrades are manual the whole button stays hidden and nothing else is set up, so the
    /// event handlers below check the same setting before they touch the button.
    /// </summary>
    public static void OnInitialize(GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton) {
      if (ConfigUtilExt.IsUpgradeManual()) {
        upgradeButton.gameObject.SetActive(false);
        return;
      }
      upgradeButton.gameObject.SetActive(true);

      AutoUpgradeOption upgradeOpt = game.cachedAutoUpgradeOption;
      // With no option to offer, only the inner button is hidden and a release is simulated, so
      // any pending scroll-back still runs.
      if (upgradeOpt.upgradeType == AutoUpgradeType.None) {
        upgradeButton.button.gameObject.SetActive(false);
        OnButtonRelease(game, gameView, upgradeButton);
        return;
      }
      else {
        if (!upgradeButton.button.gameObject.activeSelf) {
          upgradeButton.button.gameObject.SetActive(true);
        }
      }

      // Info is filled in before affordability is checked, because UpdateUpgradable calls
      // uiCost.Initialize again only in the affordable branch.
      InitializeUpgradeInfo(game, gameView, upgradeButton, upgradeOpt);
      UpdateUpgradable(game, gameView, upgradeButton);
    }

    /// <summary>
    /// The stored coroutine is stopped before the renders are unloaded. Each render id in the
    /// per-floor cache is released, and the cache is cleared so a later initialize renders from
    /// scratch.
    /// </summary>
    public static void OnUnload(GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton) {
      upgradeButton.cropThumbnailAnchor.Unload();
      upgradeButton.thumbnailRndr.Unload();
      upgradeButton.uiCost.Unload();
      upgradeButton.anchorAlert.Unload();

      if (upgradeButton.ScrollToCachedCoroutine != null) {
        upgradeButton.StopCoroutine(upgradeButton.ScrollToCachedCoroutine);
      upgradeButton.ScrollToCachedCoroutine = null;
      }
      
      if (upgradeButton.CropRenderSrcIds?.Count > 0) {
        foreach (var kvp in upgradeButton.CropRenderSrcIds) {
          RenderObjectToUIUtil.Unload(kvp.Value);
        }
        upgradeButton.CropRenderSrcIds.Clear();
      }
    }


    #region Event Processing

    public static void OnButtonPress(GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton) {
      // The flag keeps the first saved position while a scroll-back is still pending. A press made
      // before ScrollToCachedPos finishes does not overwrite it with a position the camera passed
      // through.
      if (!upgradeButton.IsHaveCachedScrollPos) {
        var camCtrl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
        upgradeButton.CachedScrollPos = camCtrl.ScrollPosition;
        upgradeButton.IsHaveCachedScrollPos = true;
      }
    }

    /// <summary>
    /// This runs repeatedly while the button is held. Each affordable tick fires one upgrade
    /// request, and the model then raises the option-changed event for the next upgrade.
    /// </summary>
    public static void OnButtonPressTick(GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton) {
      AutoUpgradeOption upgradeOpt = game.cachedAutoUpgradeOption;
      if (upgradeOpt.upgradeType != AutoUpgradeType.None) {
        if (game.GetResourceCount(SpecType.CurrencySoft) >= upgradeOpt.cost) {
          gameView.ViewEventAutoUpgradeRequested?.Invoke(EventDataPool.instance.GetViewEventAutoUpgradeRequestedData());
        }
        else {
          MetaManager.instance.view.GetSubView<SystemTextSubView>().ShowSystemText(
            new Localize.StringParamLoc(
              I2.Loc.ScriptLocalization.Common.NotEnough,
              SpecTypeExt.GetName(SpecType.CurrencySoft)
            )
          );
          // Long-press detection stops here, so the ticks end at the first unaffordable upgrade
          // instead of showing the message again on every tick.
          upgradeButton.upgradeButton.StopDetectLongPress();
          OnButtonRelease(game, gameView, upgradeButton);
        }
      }
    }

    public static void OnButtonRelease(GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton) {
      if (upgradeButton.IsHaveCachedScrollPos) {
        if (upgradeButton.ScrollToCachedCoroutine != null) {
          upgradeButton.StopCoroutine(upgradeButton.ScrollToCachedCoroutine);
        }
        // Any scroll-back still running is replaced, so only one coroutine ever drives the camera
        // back.
        upgradeButton.ScrollToCachedCoroutine = upgradeButton.StartCoroutine(ScrollToCachedPos(gameView, upgradeButton, upgradeButton.CachedScrollPos));
      }
    }

    public static void OnModelEventResourceUpdated(
      GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton,
      ModelEventResourceUpdatedData eventData
    ) {
      // Only soft-currency changes matter, because that is the only resource the upgrade cost is
      // compared against.
      if (eventData.specType == SpecType.CurrencySoft
      && !ConfigUtilExt.IsUpgradeManual()
      ) {
        UpdateUpgradable(game, gameView, upgradeButton);
      }
    }

    public static void OnModelEventCachedAutoUpgradeOptionChanged(
      GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton,
      ModelEventCachedAutoUpgradeOptionChangedData eventData
    ) {
      if (!ConfigUtilExt.IsUpgradeManual()) {
        OnInitialize(game, gameView, upgradeButton);
      }
    }

    #endregion


    #region Utilities

    private static void InitializeUpgradeInfo(
      GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton, AutoUpgradeOption upgradeOpt
    ) {
      // tgtLvl is zero-based, so a target of level 4 in the model is shown as "5".
      upgradeButton.levelText.SetText(new Localize.StringParamLoc(I2.Loc.ScriptLocalization.Common.LevelNumShort, upgradeOpt.tgtLvl + 1));
      upgradeButton.uiCost.Initialize(game, SpecType.CurrencySoft, upgradeOpt.cost);

      // Floor upgrades show a live render of the crop in its planter. Perk upgrades show a static
      // sprite in a separate renderer, and the other display is hidden and unloaded.
      if (upgradeOpt.upgradeType == AutoUpgradeType.FloorLvlUp) {
        upgradeButton.cropThumbnailAnchor.gameObject.SetActive(true);
        bool isRendered = false;
        // A render cached for this floor is reused. If it cannot be shown again, it is unloaded
        // and its key removed, so the Add below does not hit a duplicate key.
        if (upgradeButton.CropRenderSrcIds.TryGetValue(upgradeOpt.floorId, out uint renderId)) {
          isRendered = RenderObjectToUIUtil.RenderExisting(upgradeButton.cropThumbnailAnchor, renderId);
          if (!isRendered) {
            RenderObjectToUIUtil.Unload(renderId);
            upgradeButton.CropRenderSrcIds.Remove(upgradeOpt.floorId);
          }
        }
        if (!isRendered) {
          renderId = RenderObjectToUIUtil.RenderCropWithPlanter(upgradeButton.cropThumbnailAnchor, game.gardenTemplateId, upgradeOpt.floorId);
          upgradeButton.CropRenderSrcIds.Add(upgradeOpt.floorId, renderId);
        }
        upgradeButton.thumbnailRndr.gameObject.SetActive(false);
        upgradeButton.thumbnailRndr.Unload();
      }
      else {
        upgradeButton.cropThumbnailAnchor.gameObject.SetActive(false);
        upgradeButton.thumbnailRndr.gameObject.SetActive(true);

        // A null thumbnail, for example when the level is past the defined perks, leaves the
        // renderer unloaded instead of showing a stale sprite.
        SkyAssetSprite perkThumbnail = GetPerkUpgradeThumbnail(game, gameView, upgradeOpt.floorId, upgradeOpt.perkType, upgradeOpt.tgtLvl);
        if (perkThumbnail != null) {
          upgradeButton.thumbnailRndr.SetAndUpdateSprite(perkThumbnail);
        }
        else {
          upgradeButton.thumbnailRndr.Unload();
        }
      }
    }

    /// <summary>
    /// Switches the button between its affordable and unaffordable looks. Example: with 90 coins
    /// against a cost of 100, the cannot-upgrade panel is shown, the thumbnail drops to half alpha
    /// and the button is disabled.
    /// </summary>
    private static void UpdateUpgradable(GardenGame game, GardenGameView gameView, AutoUpgradeHudButton upgradeButton) {
      AutoUpgradeOption upgradeOpt = game.cachedAutoUpgradeOption;
      if (upgradeOpt.upgradeType != AutoUpgradeType.None) {
        if (game.GetResourceCount(SpecType.CurrencySoft) >= upgradeOpt.cost) {
          upgradeButton.anchorAlert.AddChild();
          upgradeButton.uiCost.Initialize(game, SpecType.CurrencySoft, upgradeOpt.cost);
          upgradeButton.canUpgradePanel.SetActive(true);
          upgradeButton.cannotUpgradePanel.SetActive(false);
          upgradeButton.levelBg.SetColor(upgradeButton.levelBgCanUpgradeColor);
          upgradeButton.thumbnailCanvasGroup.alpha = 1;
          upgradeButton.button.buttonState = ButtonState.Normal;
        }
        else {
          upgradeButton.anchorAlert.RemoveChild();
          upgradeButton.canUpgradePanel.SetActive(false);
          upgradeButton.cannotUpgradePanel.SetActive(true);
          upgradeButton.levelBg.SetColor(upgradeButton.levelBgCannotUpgradeColor);
          upgradeButton.thumbnailCanvasGroup.alpha = 0.5f;
          upgradeButton.button.buttonState = ButtonState.Disabled;
          // A pending camera restore is started here too, because a disabled button may never get
          // its own release.
          OnButtonRelease(game, gameView, upgradeButton);
        }
      }
      else {
        upgradeButton.button.gameObject.SetActive(false);
        OnButtonRelease(game, gameView, upgradeButton);
      }
    }

    /// <summary>
    /// Finds the sprite of the prop tied to the perk's level on this floor. Example: with 3 perk
    /// definitions, levels 0 to 2 look up a prop, and level 3 logs a warning and returns null.
    /// </summary>
    private static SkyAssetSprite GetPerkUpgradeThumbnail(GardenGame game, GardenGameView gameView, string floorId, SpecType perkType, int lvl) {
      GardenTemplate gardenTmpl = GardenTemplate.GetGardenTemplateById(game.gardenTemplateId);
      PerkDef[] perkDefs = gardenTmpl.GetFloorDefById(floorId).GetPerkDefBySpecType(perkType);
      if (lvl < perkDefs.Length) {
        GardenSubView gardenSubView = gameView.GetSubView<GardenSubView>();
        FloorView floorView = gardenSubView.GardenView.GetFloorView(floorId);
        PropView tgtPropView = floorView.GetPropViewByPropId(perkDefs[lvl].propId);

        // If the prop sprite is already in the scene, its renderer's sprite is returned directly.
        if (tgtPropView.anchorPropSprites[0].IsHaveChild) {
          SkyAssetSpriteRenderer rndr = tgtPropView.anchorPropSprites[0].AddOrGetChild<PropSprite>().GetComponent<SkyAssetSpriteRenderer>();
          if (rndr == null) {
            SkyDebug.LogWarning(tgtPropView.name);
            return null;
          }
          return rndr.sprite;
        }
        else {
          // Load thumbnail prop sprite, get SkyAssetSprite instance, unload prop sprite
          SkyAssetPrefab prop = tgtPropView.anchorPropSprites[0].prefab;
          // The prefab instance exists only to read its sprite. It is unloaded at once, and the
          // returned sprite reference is kept.
          PropSprite tmpPropSpriteComp = prop.GetPrefab<PropSprite>();
          SkyAssetSprite tmpSprite = tmpPropSpriteComp.GetComponent<SkyAssetSpriteRenderer>().sprite;
          prop.Unload(tmpPropSpriteComp.gameObject);
          return tmpSprite;
        }
      }
      SkyDebug.LogWarning($"[AutoUpgradeHudButtonExt] GetPerkUpgradeThumbnail PropView not found: {$"[{perkType}, {lvl}]"}");
      return null;
    }

    /// <summary>
    /// The loop waits until any scroll in progress, for example one started by the upgrade itself,
    /// has finished before scrolling back.
    /// </summary>
    private static IEnumerator ScrollToCachedPos(GardenGameView gameView, AutoUpgradeHudButton upgradeButton, float scrollTo) {
      var camCtrl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
      while (camCtrl.IsScrolling) {
        yield return null;
      }
      // Scrolls back at twice the camera's default scroll time, then clears the flag and the
      // coroutine handle so the next press saves a new position.
      camCtrl.ScrollTo(scrollTo, Ease.Unset, camCtrl.defaultScrollTime * 2);
      upgradeButton.IsHaveCachedScrollPos = false;
      upgradeButton.ScrollToCachedCoroutine = null;
    }
    
    #endregion
  }
}
