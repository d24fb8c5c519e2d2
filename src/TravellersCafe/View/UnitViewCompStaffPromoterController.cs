/*
 * Switches a staff promoter's look with its unit state. Waiting for a click makes the unit
 * clickable and shows a promote button icon, while the dance state swaps in the skin's
 * auto-promote sprite. On a state change the old state is undone before the new one is applied,
 * and OnInitialize picks the sprite from the current state. The button's watch-ads alert is
 * refreshed when the button is created and whenever the ads cap currency changes.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
  // Controller for ViewCompStaffPromoter
  public class UnitViewCompStaffPromoterController : UnitViewCompUIIconController
  {
    SkyAssetPrefab promoteButtonPrefab = new SkyAssetPrefab(AssetLoadType.Direct, "units/staff/prefabs", "UnitViewUI_Staff_PromoterButton");
    SkyAssetPrefab promoteDialogPrefab = new SkyAssetPrefab(AssetLoadType.Direct, "units/staff/prefabs", "StaffPromoterAutoPromoteView");

    public override void OnInitialize(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
    {
      base.OnInitialize(game, gameView, unitView, comp);

      var promoterComp = comp as UnitViewCompStaffPromoter;
      if (promoterComp == null)
      {
        return;
      }

      // Figure out which sprite to show based on whether promoter is auto or not
      var unitState = comp.Unit.unitState;
      // Only the dance state uses the auto-promote sprite; every other state gets the normal skin
      // sprite.
      if (unitState is UnitStatePromoterDance)
      {
        SetToAutoPromoteSprite(game, gameView, unitView, promoterComp);
      }
      else
      {
        SetToNonAutoPromoteSprite(game, gameView, unitView, promoterComp);        
      }
    }

    public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState, UnitState newState)
    {
      // Lets call promoter view comp
      var promoterComp = comp as UnitViewCompStaffPromoter;
      if (promoterComp == null)
      {
        yield break;
      }

      // Old states that change the promoter unit to a non promoter state
      if (oldState is UnitStatePromoterWaitForClick)
      {
        unitView.SetIsCanClick(false);

        RemoveIcon(game, gameView, promoterComp);
      }
      else if (oldState is UnitStatePromoterDance)
      {
        // Change to non auto promote sprite (no dance)
        SetToNonAutoPromoteSprite(game, gameView, unitView, promoterComp);
      }

      // New stats
      if (newState is UnitStatePromoterWaitForClick)
      {
        unitView.SetIsCanClick(true);

        var buttonInstance = InstantiateIcon(game, gameView, promoterComp);
        var buttonComp = buttonInstance.GetComponent<StaffPromoterButton>();

        UpdateIconWatchAdsState(game, buttonComp);
      }
      else if (newState is UnitStatePromoterDance)
      {
        // Change to auto promote sprite (with dance)
        SetToAutoPromoteSprite(game, gameView, unitView, promoterComp);
      }

      yield break;
    }

    /// <summary>
    /// Receives model resource events, ignores all but the ads cap currency, and does nothing while
    /// no button icon exists.
    /// </summary>
    public static void OnModelEventResourceUpdate(CoreGame game, UnitViewCompStaffPromoter promoteComp, ModelEventResourceUpdatedData eventData)
    {
      // Check for launch ads cap currency
      if (eventData.specType == SpecType.LaunchAdsCapCurrency)
      {
        if (promoteComp.iconInstance != null)
        {
          var iconComp = promoteComp.iconInstance.GetComponent<StaffPromoterButton>();
          UpdateIconWatchAdsState(game, iconComp);
        }
      }
    }

    static void UpdateIconWatchAdsState(CoreGame game, StaffPromoterButton button)
    {
      // The alert is shown when the max count is zero or less or the count is above zero. For
      // example, max 3 with count 0 hides it, and max 0 shows it whatever the count.
      var isEmphasizeWatchAds = game.GetAdsAutoPromoteMaxCount() <= 0 || game.GetAdsAutoPromoteCount() > 0;
      button.anchorAlert.AddOrRemoveChild(isEmphasizeWatchAds);
      // Refreshes the cost display only when the button has one.
      button.uiWatchAdsCost?.Refresh();
    }

    void SetToNonAutoPromoteSprite(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewCompStaffPromoter promoterComp)
    {
      var staff = game.staffManager.Get(promoterComp.Unit.templateId);
      // Takes the sprite of the staff's current skin, falling back to the unit template's sprite
      // when the skin has none.
      var skinData = SkinData.GetSkinDataById(staff.skinId).unitViewSpritePrefab;
      if (skinData == null)
      {
        // If we didn't get it from anywhere else, set from UnitData
        skinData = UnitData.GetUnitById(promoterComp.Unit.templateId).unitViewSpritePrefab;
      }
      unitView.SetSprite(skinData);
    }

    void SetToAutoPromoteSprite(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewCompStaffPromoter promoterComp)
    {
      var staff = game.staffManager.Get(promoterComp.Unit.templateId);
      var skinData = SkinData.GetSkinDataById(staff.skinId);
      // When the skin defines no auto-promote prefab, the current sprite is left unchanged.
      if (skinData.customPrefabs.TryGetValue("UnitViewAutoPromote", out var autoPromote))
      {
        unitView.SetSprite(autoPromote);
      }
    }
  }
}
