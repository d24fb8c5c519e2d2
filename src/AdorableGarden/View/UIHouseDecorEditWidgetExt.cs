/*
 * Fills the edit widget for one placed object in a house and forwards its button presses.
 * Initialize finds the object's view and picks the decor or unit path by view type. Each path
 * hides and unloads the info panels it does not use before showing its own, and sets the remove
 * buttons. Each path also hides the move buttons and marks the widget initialized. The click
 * handlers only raise the widget's callbacks with its InstanceId or a direction. Refresh and
 * OnLockToggleChanged do nothing.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;


namespace Miraren.AdorableGarden.View {
  public static class UIHouseDecorEditWidgetExt {

    public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget, HouseType houseType, long instanceId) {
      SkyDebug.Log($"[UIHouseDecorEditWidgetExt].Initialize {houseType}: {instanceId}");
      // The view is looked up with the widget's own HouseType; the houseType argument is only
      // logged here and passed on.
      IHouseObjectView houseObjectView = HouseViewExt.GetHouseObjectView(gameView.GetSubView<HouseSubView>().GetHouseView(editWidget.HouseType), instanceId);
      // Any other view type, or no view at all, initializes nothing and leaves IsInitialized as it
      // was.
      if (houseObjectView is HouseDecorContainer) {

        InitializeDecor(game, gameView, editWidget, houseType, instanceId);
      }
      else if (houseObjectView is UnitView) {
        InitializeUnit(game, gameView, editWidget, houseType, instanceId);
      }
    }

    public static void InitializeDecor(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget, HouseType houseType, long instanceId) {
      // The house is taken from editWidget.HouseType, and the decor is used without a null check,
      // so the instance must exist in that house.
      HouseDecor houseDecor = game.houseManager.GetHouse(editWidget.HouseType).GetHouseDecor(instanceId);

      // Unit and pet panels are hidden and unloaded so that only the decor info stays visible.
      editWidget.unitInfo.gameObject.SetActive(false);
      editWidget.unitInfo.Unload();
      editWidget.petInfo.gameObject.SetActive(false);
      editWidget.petInfo.Unload();

      editWidget.decorInfo.gameObject.SetActive(true);
      editWidget.decorInfo.Initialize(game, gameView, houseDecor.templateId);

      // The count is per template, not per instance. For example, three owned copies put 3 into
      // the localized OwnedCount text through PostSetParams.
      int ownedCount = game.houseManager.GetHouseDecorOwnedCount(houseDecor.templateId);
      editWidget.ownedCountText.gameObject.SetActive(true);
      editWidget.ownedCountText.SetText(I2.Loc.ScriptLocalization.Common.OwnedCount.Loc()
        .PostSetParams(ownedCount), true);

      editWidget.moveButtons.SetActive(false);
      // Both remove buttons follow the decor's isCanRemove flag.
      editWidget.removeButton.gameObject.SetActive(houseDecor.isCanRemove);
      editWidget.removeAllButton.gameObject.SetActive(houseDecor.isCanRemove);

      editWidget.IsInitialized = true;
    }

    public static void InitializeUnit(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget, HouseType houseType, long instanceId) {
      HouseUnit houseUnit = game.houseManager.GetHouse(editWidget.HouseType).GetHouseUnit(instanceId);
      // On a missing unit the widget keeps its previous contents and IsInitialized is not set.
      if (houseUnit == null) {
        SkyDebug.LogError($"[UIHouseDecorEditWidgetExt].InitializeUnit HouseUnit not found: {instanceId}");
        return;
      }

      editWidget.decorInfo.gameObject.SetActive(false);
      editWidget.decorInfo.Unload();

      // A unit carrying a pet shows the pet panel built from that pet; any other unit shows the
      // unit panel built from its templateId.
      if (houseUnit.pet != null) {
        editWidget.unitInfo.gameObject.SetActive(false);
        editWidget.unitInfo.Unload();

        editWidget.petInfo.gameObject.SetActive(true);
        editWidget.petInfo.Initialize(game, gameView, houseUnit.pet);
      } else {
        editWidget.petInfo.gameObject.SetActive(false);
        editWidget.petInfo.Unload();

        editWidget.unitInfo.gameObject.SetActive(true);
        editWidget.unitInfo.Initialize(game, gameView, houseUnit.templateId);
      }
      // Units have no owned count, so that text is hidden on this path.
      editWidget.ownedCountText.gameObject.SetActive(false);
      editWidget.removeButton.gameObject.SetActive(houseUnit.isCanRemove);
      editWidget.removeAllButton.gameObject.SetActive(houseUnit.isCanRemove);
      editWidget.moveButtons.SetActive(false);
      editWidget.IsInitialized = true;
    }

    public static void Refresh(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
    }

    public static void OnLayerFrontButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
      // Front and back map to Vector2.up and Vector2.down; with no subscriber the click does
      // nothing.
      editWidget.onMoveRequested?.Invoke(Vector2.up);
    }

    public static void OnLayerBackButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
      editWidget.onMoveRequested?.Invoke(Vector2.down);
    }

    public static void OnRemoveButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
      // Remove reports this widget's instance, while remove-all below raises its callback with no
      // argument.
      editWidget.onRemoveRequested?.Invoke(editWidget.InstanceId);
    }

    public static void OnFlipButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
      editWidget.onFlipRequested?.Invoke(editWidget.InstanceId);
    }

    public static void OnRemoveAllButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
      editWidget.onRemoveAllRequested?.Invoke();
    }

    public static void OnLockToggleChanged(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget, bool isOn) {
    }

    public static void OnDoneButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorEditWidget editWidget) {
      editWidget.onDone?.Invoke(editWidget.InstanceId);
    }

  }
}
