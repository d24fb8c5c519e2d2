/*
 * On each four-FPS tick, logs any rise in the star count and logs one session event. When the app
 * pauses, it marks the tutorial's first-time state done if that state is present.
 */
using Miraren;
using Miraren.Analytics;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public static class AnalyticsAISubControllerExt
	{
		public static void OnUpdateFourFPS(AnalyticsAISubController subController, GameLogicContext context)
		{
			long stars = context.game.CountPerkValue(SpecType.Stars, null).RoundToLong();

			// A negative lastStars seeds it from the current count, so the first tick never
			// reports a gain.
			if (subController.lastStars < 0)
			{
				subController.lastStars = stars;
			}

			if (stars > subController.lastStars)
			{
				SkyAnalytics.LogStars(subController.lastStars, stars);
			}

			subController.lastStars = stars;

			// The flag is set before logging, so the session event with the all-time score goes
			// out once per sub-controller.
			if (!subController.isLoggedSession)
			{
				subController.isLoggedSession = true;
				SkyAnalytics.LogSession((int) context.game.playerStatsManager.GetStats(PlayStats.AllTimeScore));
			}
		}
		
		public static void OnApplicationPause(AnalyticsAISubController subController, GameLogicContext context)
		{
			if (context.game.IsTutorialHaveFTUEState())
			{
				context.game.SetTutorialFTUEDone();
			}
		}
	}
}
