/*
 * Sets up the challenge gacha info panel. It finds the active challenge event and the challenge
 * ready for entry, passes both to the info widget (either may be null), then loads the lootbox
 * scroller with the gacha lootbox's drop type, which is null when no lootbox is returned.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using I2.Loc;
using Miraren.UI;
using UnityEngine;
using TMPro;

namespace Miraren.AdorableGarden.View
{
	public static class UIChallengeGachaInfoViewExt
	{

		public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeGachaInfoView infoView)
		{
			HouseChallengeEventDef eventDef = HouseChallengeEventDef.GetCurActive();
			HouseChallengeDef challenge = eventDef?.GetHouseChallengeDefReadyForEntry();

			var challengeInfo = infoView.challengeInfo as UIChallengeInfo;
			challengeInfo.Initialize(game, gameView, eventDef, challenge);

			// Initialize lootbox scroller
			LootChest reward = ChallengeHouseAISubControllerExt.GetGachaLootbox();
			string dropType = reward?.dropType;
			infoView.scroller.Initialize(game, gameView, dropType, true, false);
		}

	}
}
