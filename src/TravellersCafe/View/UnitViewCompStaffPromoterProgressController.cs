/*
 * Shows a countdown icon above a promoter while it is in the dance state. The icon is created on
 * entering that state, removed on leaving it, and refreshed four times a second. Its fill bar and
 * timer text both show the seconds left of the watch-ad auto-promote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using Miraren.UI;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
  // Controller for ViewCompStaffPromoterProgress
  public class UnitViewCompStaffPromoterProgressController : UnitViewCompUIIconController
  {
    public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState, UnitState newState)
    {
      // Lets call promote progress view comp
      var promoteProgressComp = comp as UnitViewCompStaffPromoterProgress;
      if (promoteProgressComp == null)
      {
        yield break;
      }

      // Old states that change the promoter unit to a non promoter state
      if (oldState is UnitStatePromoterDance)
      {
        RemoveIcon(game, gameView, promoteProgressComp);
      }

      // New states to promoter states
      if (newState is UnitStatePromoterDance)
      {
        InstantiateIcon(game, gameView, promoteProgressComp);
        // Filled at once so the new icon does not wait for the next tick to show a value.
        UpdateTimer(game, unitView, comp);
      }

      yield break;
    }

    public override void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, float deltaTime)
    {
      base.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);

      UpdateTimer(game, unitView, comp);
    }

    void UpdateTimer(CoreGame game, UnitView unitView, UnitViewComp comp)
    {
      // Check if it's promote state
      var unitState = comp?.Unit?.unitState;
      // Does nothing outside the dance state or when the icon has not been created.
      if (unitState is UnitStatePromoterDance)
      {
        // Timer is a UIFillBarMulti
        var duration = Mathf.Max(0, game.GetWatchAdAutoPromoteSecLeft());
        var promoteProgressComp = comp as UnitViewCompStaffPromoterProgress;

        if (promoteProgressComp.iconInstance != null)
        {
          var fillBarComp = promoteProgressComp.iconInstance.GetComponent<UIFillBarMulti>();
          var defaultSec = CoreGameSettings.GetSettings().watchAdAutoPromoteSec;

          fillBarComp.UpdateMaxValue(0, defaultSec);
          fillBarComp.UpdateValue(0, duration);

          // Update time text
          var timerComp = promoteProgressComp.iconInstance.GetComponent<UITimer>();
          timerComp.SetTimeSpan(TimeSpan.FromSeconds(duration));
        }
      }
    }
  }
}
