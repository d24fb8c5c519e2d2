using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
  // Controller for ViewCompStory
  public class UnitViewCompStoryController : UnitViewCompUIIconController
  {
    /// <summary>
    /// Story units get a clickable icon that starts the next episode while they are in the story
    /// state.
    /// </summary>
    public override IEnumerator OnUnitStateChanged(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, UnitState oldState, UnitState newState)
    {
      // Lets call view comp
      var viewComp = comp as UnitViewCompStory;
      if (viewComp == null)
      {
        yield break;
      }

      // Old stats that change the story to a non story state
      if (oldState is UnitStateStory)
      {
        unitView.SetIsCanClick(false);

        // Unload the start next story button before removing the icon
        viewComp.iconInstance?.GetComponent<StartNextStoryButton>().Unload();

        // Remove icon
        RemoveIcon(game, gameView, viewComp);
      }

      // New stats
      if (newState is UnitStateStory)
      {
        unitView.SetIsCanClick(true);

        var buttonInstance = InstantiateIcon(game, gameView, viewComp);
        // The button needs the story id to know which episode to start.
        buttonInstance.GetComponent<StartNextStoryButton>().Initialize(game, gameView, unitView, ((UnitStateStory)newState).storyId);
      }

      yield break;
    }

    public override void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp, float deltaTime)
    {
      base.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);

      var viewComp = comp as UnitViewCompStory;
      if (viewComp == null)
      {
        return;
      }

      // Give some guarantee of update, otherwise ads may not free story permanently
      if (viewComp.iconInstance != null)
      {
        StartNextStoryButtonController
          .OnUpdate10FPS(game, gameView, viewComp.iconInstance.GetComponent<StartNextStoryButton>());
      }
    }

    protected override void OnButtonClick(CoreGame game, CoreGameView gameView, UnitViewCompUIIcon comp)
    {
      base.OnButtonClick(game, gameView, comp);

      var unit = game.GetUnitByInstanceId(comp.Unit.instanceId);
      // Only marks the click if the unit is still in the story state at click time.
      if (unit.unitState is UnitStateStory) {
        ((UnitStateClickable)(unit.unitState as UnitStateStory)).isClicked = true;
      }
    }
  }
}
