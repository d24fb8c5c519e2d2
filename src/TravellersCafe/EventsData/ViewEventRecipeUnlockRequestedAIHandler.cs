/*
 * Forwards a recipe unlock request from the view straight to the game's UnlockRecipe, passing the
 * recipe id with no checks of its own.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
	public class ViewEventRecipeUnlockRequestedAIHandler : ViewEventAIHandler
	{
		protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
		{
			var eventData = (ViewEventRecipeUnlockRequestedData)myEventData;
			context.game.UnlockRecipe(eventData.recipeId);
		}
	}
}
