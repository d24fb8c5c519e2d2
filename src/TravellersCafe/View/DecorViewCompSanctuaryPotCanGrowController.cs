/*
 * Shows a tappable icon while a sanctuary pot is in the can-grow state and records a tap on that
 * state. Removal runs before creation, so a can-grow to can-grow change remakes the icon.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompSanctuaryPotCanGrowController : DecorViewCompUIIconController
    {
        public override System.Collections.IEnumerator OnDecorSlotStateChanged(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, DecorSlotState oldState, DecorSlotState newState)
        {
            var c = comp as DecorViewCompSanctuaryPotCanGrow;
            if (c == null) yield break;

            if (oldState is DecorSlotStateCanGrow)
            {
                if (c.iconInstance != null) c.iconInstance.GetComponent<UICafeObjectButton>().Unload();
                RemoveIcon(game, gameView, c);
            }

            if (newState is DecorSlotStateCanGrow)
            {
                InstantiateIcon(game, gameView, c);
            }

            yield break;
        }

        protected override void OnButtonClick(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp)
        {
            base.OnButtonClick(game, gameView, comp);

            var ds = game.GetDecorSlot(comp.DecorView.DecorSlotId);
            // The slot may have changed state since the icon was made, so the state is checked
            // again.
            if (ds.decorSlotState is DecorSlotStateCanGrow)
            {
                var state = ds.decorSlotState as DecorSlotStateCanGrow;
                // The tap is only recorded on the model state; nothing else happens here.
                state.isClicked = true;
            }
        }
    }
}
