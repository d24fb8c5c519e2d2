/*
 * Reveals the gear HUD button once the player owns any equipment or outfit, as a one-shot guide
 * with no hand or dialog. The trigger also needs no other guide running and this one not yet
 * completed. ExecuteGuide just activates the button and ends at once, and OnDone always marks the
 * guide complete, so the trigger fails from then on. The static IsCompleted reads the same
 * completion flag for callers that hold only a game.
 */
using System.Collections;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
	/// <summary>
	///     Show the gear button once the player owns equipment or outfits
	/// </summary>
	public class GuideAIGardenShowGearButtonTutorialSubController : GuideAISubController
	{
		public const string TUTORIAL_ID = "GardenShowGearButton";

		public override string GetGuideId()
		{
			return TUTORIAL_ID;
		}

		public static bool IsCompleted(GardenGame game)
		{
			return game.guideManager.completedGuideIds.Contains(TUTORIAL_ID);
		}

		public override bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			var game = gardenContext.Game;
			return string.IsNullOrEmpty(gardenContext.Game.guideManager.curGuideId)
			       && !game.guideManager.completedGuideIds.Contains(GetGuideId())
			       && (game.gearManager.CountEquipment() > 0 || game.outfitManager.outfits.Count > 0);
		}

		private int state = -1;

		public override IEnumerator ExecuteGuide(GardenLogicContext gardenContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			gardenContext.View.GetSubView<HeadsUpDisplaySubView>().GetButton<GearHudButton>().gameObject.SetActive(true);
			yield break;
		}

		public override void OnDone(GardenLogicContext coreContext, YardLogicContext yardContext,
			HouseLogicContext houseContext)
		{
			coreContext.Game.guideManager.SetGuideCompleted(GetGuideId());
		}
	}
}
