/*
 * Static entry points that look up the controller for a decor comp's runtime type through
 * DecorViewCompController.GetDecorViewCompController. They forward initialize, unload and 10 FPS
 * update calls to it unchanged.
 */
namespace Miraren.TravellersCafe.View
{
	public static class DecorViewCompControllerManager
	{
		public static void OnInitialize(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			DecorViewCompController.GetDecorViewCompController(comp).OnInitialize(game, gameView, decorView, comp);
		}

		public static void OnUnload(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			DecorViewCompController.GetDecorViewCompController(comp).OnUnload(game, gameView, decorView, comp);
		}

		public static void OnUpdate10FPS(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			DecorViewCompController.GetDecorViewCompController(comp).OnUpdate10FPS(game, gameView, decorView, comp);
		}
	}
}
