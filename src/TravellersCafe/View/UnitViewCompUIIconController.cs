using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
  // Controller for views that has ui icons
  public class UnitViewCompUIIconController : UnitViewCompController
  {
    /// <summary>
    /// Removes the icon when the view unloads, so a pooled or shared instance is not left in the
    /// room.
    /// </summary>
    public override void OnUnload(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
    {
      base.OnUnload(game, gameView, unitView, comp);

      var myComp = comp as UnitViewCompUIIcon;

      // Remove button
      RemoveIcon(game, gameView, myComp);
    }

    public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState, UnitState newState)
    {
      // Lets call it view comp
      var viewComp = comp as UnitViewCompUIIcon;
      if (viewComp == null)
      {
        yield break;
      }

      // Old stats that change the special to a non special state
      if (oldState is UnitStateSpecialWaitForClick)
      {
        unitView.SetIsCanClick(false);

        // Remove button
        RemoveIcon(game, gameView, viewComp);
      }

      // New stats
      if (newState is UnitStateSpecialWaitForClick)
      {
        unitView.SetIsCanClick(true);

        InstantiateIcon(game, gameView, viewComp);
      }

      yield break;
    }

    /// <summary>
    /// Pooled variant. Reuses comp.iconInstance when one is given and places it under the unit's
    /// room view.
    /// </summary>
    protected GameObject InstantiateIcon(CoreGame game, CoreGameView gameView, UnitViewCompUIIcon comp, UIObjectPool objectPool)
    {
      var rooms = gameView.GetSubView<RoomsSubView>();
      var room = rooms.GetRoomViewByUnit(comp.Unit);

      comp.iconInstance = ViewUtil.InstantiateUI(gameView, comp.iconInstance, objectPool, room, comp.locIcon);

      // Initialize
      InitializeIcon(game, gameView, comp);

      return comp.iconInstance;
    }

    protected GameObject InstantiateIcon(CoreGame game, CoreGameView gameView, UnitViewCompUIIcon comp, SkyAssetPrefab prefab = null)
    {
      var rooms = gameView.GetSubView<RoomsSubView>();
      var room = rooms.GetRoomViewByUnit(comp.Unit);

      // An explicit prefab overrides the comp's default icon prefab.
      comp.iconInstance = ViewUtil.InstantiateUI(gameView, comp.iconInstance, prefab ?? comp.iconPrefab, room, comp.locIcon);

      // Initialize
      InitializeIcon(game, gameView, comp);

      return comp.iconInstance;
    }

    protected virtual void RemoveIcon(CoreGame game, CoreGameView gameView, UnitViewCompUIIcon comp)
    {
      if (comp.iconInstance != null)
      {
        if (comp.isIconButton)
        {
          // Remove events from buttons
          var iconButton = comp.iconInstance.GetComponent<UICafeObjectButton>();
          if (iconButton != null)
          {
            iconButton.onClick -= comp.OnViewEventUnitClicked;
            // Removing a new lambda never matches the one added earlier, so that click handler
            // stays attached to the instance.
            iconButton.onClick -= () => OnButtonClick(game, gameView, comp);
          }
        }

        // Remove icon
        ViewUtil.RemoveUI(comp.iconInstance);
        // Cleared so that the next InstantiateIcon creates a fresh icon instead of reusing a
        // removed one.
        comp.iconInstance = null;
      }
    }

    protected virtual void OnButtonClick(CoreGame game, CoreGameView gameView, UnitViewCompUIIcon comp)
    {

    }

    void InitializeIcon(CoreGame game, CoreGameView gameView, UnitViewCompUIIcon comp)
    {
      if (comp.iconInstance != null)
      {
        // Setup tap events if icon is button
        if (comp.isIconButton)
        {
          var iconButton = comp.iconInstance.GetComponent<UICafeObjectButton>();
          if (iconButton != null)
          {
            // Add delegates for when the user clicks on the button. Assigning replaces those of
            // an earlier call, so a remade icon answers a tap once.
            iconButton.onClick = comp.OnViewEventUnitClicked;
            iconButton.onClick += () => OnButtonClick(game, gameView, comp);
          }
        }

        // Move the special value icon into position.
        comp.iconInstance.transform.position = comp.locIcon.position;
      }
    }
  }
}
