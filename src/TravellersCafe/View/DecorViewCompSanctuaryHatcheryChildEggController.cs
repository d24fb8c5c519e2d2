/*
 * Shows a hatchery egg sprite as the decor's child object while the decor slot is in an egg state.
 * Entry through the base OnInitialize passes a null old state, so only the new-state branch runs.
 */
using System.Collections;

namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompSanctuaryHatcheryChildEggController : DecorViewCompChildObjectController
	{
		public override IEnumerator OnDecorSlotStateChanged(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp, Model.DecorSlotState oldState, Model.DecorSlotState newState)
		{
			DecorViewCompSanctuaryHatcheryChildEgg compEgg = comp as DecorViewCompSanctuaryHatcheryChildEgg;
			if (compEgg == null)
			{
				yield break;
			}

			// The old egg is removed first because InstantiateChild keeps an existing child; on an
			// egg-to-egg change, the old sprite goes and the new egg's spritePrefab is created.
			if (oldState is Model.DecorSlotStateEgg)
			{
				compEgg.FairyEggId = null;
				RemoveChild(game, gameView, compEgg);
			}
			if ((newState is Model.DecorSlotStateEgg))
			{
				string eggStateId = (newState as Model.DecorSlotStateEgg).fairyEggId;
				Template.FairyEggData eggData = Template.FairyEggData.GetById(eggStateId);
				if (eggData != null)
				{
					compEgg.FairyEggId = eggStateId;
					InstantiateChild(game, gameView, compEgg, eggData.spritePrefab);
				}
				else
				{
					compEgg.FairyEggId = null;
					RemoveChild(game, gameView, compEgg);
				}
			}
		}
	}
}
