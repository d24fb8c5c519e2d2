using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.View
{
	public static class UnitViewCompManager
	{
        //============================================
        /// <summary>
        /// Gets the corresponding instance of ::UnitViewCompController, based on the CLR (Logic Project) type of
        /// the UnitViewComp-derived object passed in, and calls the ::UnitViewCompController::OnInitialize method.
        /// </summary>
        /// <param name="game">The CoreGame instance for this CafeModel instance.</param>
        /// <param name="gameView">The CoreGameView instance for this CafeModel instance.</param>
        /// <param name="unitView">The UnitView object that was likely passed to the Event that triggered this call.</param>
        /// <param name="comp">The specific ::UnitViewComp sub-type that was instantiated.</param>
        public static void OnInitialize(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
		{
			// The lookup is forwarded to UnitViewCompController.GetUnitViewCompController with the
			// comp passed in.
			UnitViewCompController controller = UnitViewCompController.GetUnitViewCompController(comp);
			if (controller == null)
			{
				// Logs and skips the call below when there is no controller.
				SkyDebug.LogError("[UnitViewCompManagerCore].OnInitialize failed to find controller for: " + comp.GetType()?.ToString());
				return;
			}
			controller.OnInitialize(game, gameView, unitView, comp);
		}
        //============================================
        /// <summary>
        /// Uses the CLR type of the ::UnitViewComp-derived object passed in to find the corresponding
        /// instance of ::UnitViewCompController to pass the unload on to.
        /// </summary>
        /// <param name="game">The CoreGame instance for this CafeModel instance.</param>
        /// <param name="gameView">The CoreGameView instance for this CafeModel instance.</param>
        /// <param name="unitView">The UnitView object that was likely passed to the Event that triggered this call.</param>
        /// <param name="comp">The ::UnitViewComp-derived instance that is being unloaded and that we need to forward
        ///                  on to the appropriate ::UnitViewCompController.</param>
        public static void OnUnload(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp)
		{
			UnitViewCompController controller = UnitViewCompController.GetUnitViewCompController(comp);
			if (controller == null)
			{
				// Logs and skips the call below when there is no controller.
				SkyDebug.LogError("[UnitViewCompManagerCore].OnUnload failed to find controller for: " + comp.GetType()?.ToString());
				return;
			}
			controller.OnUnload(game, gameView, unitView, comp);
		}

        /// <summary>
        /// Forwards the per-tick update with deltaTime to the controller for the comp's type.
        /// </summary>
        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, UnitView unitView, UnitViewComp comp,float deltaTime)
		{
			UnitViewCompController controller = UnitViewCompController.GetUnitViewCompController(comp);
			if (controller == null)
			{
				// Logs and skips the call below when there is no controller.
				SkyDebug.LogError("[UnitViewCompManagerCore].OnUpdateFourFPS failed to find controller for: " + comp.GetType()?.ToString());
				return;
			}
			controller.OnUpdateFourFPS(game, gameView, unitView, comp, deltaTime);
		}
	}
}
