/*
 * Declares offerwall constants and one private static OfferwallState that every call shares, since
 * the class is static. The per-frame and four-FPS hooks receive the sub-controller and context,
 * and their bodies are empty.
 */
using Miraren;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public static class AdsAISubControllerExt
	{
		private const string OFFERWALL_ID = "Offerwall";

		private const int OFFERWALL_STATE_NONE = 0;
		private static OfferwallState offerwallState;

		public static void OnUpdate(AdsAISubController subController, GameLogicContext context, float deltaTime)
		{
		}

		public static void OnUpdateFourFPS(AdsAISubController subController, GameLogicContext context)
		{
		}
		
		private enum OfferwallState
		{
			None,
			Hide,
			Show,
			Claiming
		}
	}
}
