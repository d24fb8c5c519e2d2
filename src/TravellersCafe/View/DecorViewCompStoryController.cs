/*
 * Shows a start-story button icon while a decor slot is in the story state, initializes it with
 * that state's story id, and forwards each ten-per-second tick to the button's controller. Leaving
 * a story state unloads the button and removes the icon before any new one is made. A tap marks
 * the slot's current story state as clicked.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompStoryController : DecorViewCompUIIconController
    {
        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompStory;
            if (c == null) yield break;

            if (oldState is DecorSlotStateStory)
            {
                if (c.iconInstance != null) c.iconInstance.GetComponent<StartNextStoryButton>().Unload();
                RemoveIcon(game, gameView, c);
            }

            if (newState is DecorSlotStateStory)
            {
                var instance = InstantiateIcon(game, gameView, c);
                instance.GetComponent<StartNextStoryButton>().Initialize(game, gameView, decorView, (newState as DecorSlotStateStory).storyId);
            }

            yield break;
        }

        public override void OnUpdate10FPS(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUpdate10FPS(game, gameView, decorView, comp);

            var c = comp as DecorViewCompStory;
            if (c == null) return;

            if (c.iconInstance != null)
            {
                // Runs only while the icon exists, so the button's controller gets no ticks after
                // removal.
                StartNextStoryButtonController.OnUpdate10FPS(game, gameView, c.iconInstance.GetComponent<StartNextStoryButton>());
            }
        }

        protected override void OnButtonClick(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp)
        {
            base.OnButtonClick(game, gameView, comp);

            var ds = game.GetDecorSlot(comp.DecorView.DecorSlotId);
            // Checked again because the slot may have left the story state since the icon was
            // made.
            if (ds.decorSlotState is DecorSlotStateStory)
            {
                var state = ds.decorSlotState as DecorSlotStateStory;
                state.isClicked = true;
            }
        }
    }
}
