using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.EventsData;

public partial class HouseViewEventHouseViewCreatedAIHandler : HouseViewEventAIHandler
{
	/// <summary>
	/// Creates the units for a house. For a challenge template while a challenge event is active,
	/// it creates at most one unit: the tagUnitIds entry chosen by the ready challenge's tagIndex,
	/// at index 0. For any other template it creates one unit per unitIds entry, passing each
	/// entry's array index.
	/// </summary>
	private void CreateHouseUnits(HouseLogicContext context, House house, HouseTemplate houseTemplate, HouseView houseView)
	{
		// A challenge template with no active challenge event falls through to the unitIds branch
		// below.
		if (houseTemplate is ChallengeHTemplate && HouseChallengeEventDef.GetCurActive() != null)
		{
			ChallengeHTemplate challengeHTemplate = houseTemplate as ChallengeHTemplate;
			HouseChallengeDef houseChallengeDefReadyForEntry = HouseChallengeEventDef.GetCurActive().GetHouseChallengeDefReadyForEntry();
			if (houseChallengeDefReadyForEntry != null)
			{
				string text = challengeHTemplate.tagUnitIds[houseChallengeDefReadyForEntry.tagIndex];
				// No unit is created when there is no ready challenge or when the tag slot is
				// empty.
				if (!string.IsNullOrEmpty(text))
				{
					CreateHouseUnitSingle(context, house, houseView, text, 0);
				}
			}
		}
		else if (houseTemplate?.unitIds != null)
		{
			for (int i = 0; i < houseTemplate.unitIds.Length; i++)
			{
				string unitTemplateId = houseTemplate.unitIds[i];
				CreateHouseUnitSingle(context, house, houseView, unitTemplateId, i);
			}
		}
	}
}
