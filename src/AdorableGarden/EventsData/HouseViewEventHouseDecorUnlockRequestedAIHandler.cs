/*
 * Asks the AI to spend the cost to unlock and place a decor. The result arrives in a callback with
 * an error string and a reward chest. On error, the handler logs it and shows localized error
 * text. When a reward is present, it flies the loot up from the decor's on-screen placement point
 * and swaps the level-up sound for the reward sound.
 */
using Miraren.AdorableGarden.AI;
using Miraren.Audio;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventHouseDecorUnlockRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseDecorUnlockRequestedData eventData = (ViewEventHouseDecorUnlockRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventHouseDecorUnlockRequestedAIHandler].ExecuteInternal");
		context.Ai.ConsumeCostToUnlockAndPlaceHouseDecor(eventData.houseType, eventData.decorTemplateId, delegate(string error, global::Miraren.AdorableGarden.Loot.LootChest reward)
		{
			// A non-empty error takes precedence over any reward. When there is no error and no
			// reward, the callback does nothing.
			if (!string.IsNullOrEmpty(error))
			{
				global::Miraren.View.SystemTextSubView subView = global::MetaManager.instance.view.GetSubView<global::Miraren.View.SystemTextSubView>();
				SkyDebug.LogError("[HouseViewEventHouseDecorUnlockRequestedAIHandler].ExecuteInternal Error unlocking decor [" + eventData.decorTemplateId + "]");
				subView.ShowSystemText(I2.Loc.ScriptLocalization.Word.Error);
			}
			else if (reward != null)
			{
				// The placement point is found from house type, template id and decor index, so
				// the loot starts where that decor sits.
				global::Miraren.AdorableGarden.View.PlacementPt placementPt = global::Miraren.Util.HouseViewUtil.GetPlacementPt(context.Game, context.View, eventData.houseType, eventData.decorTemplateId, eventData.decorIndex);
				UnityEngine.Camera houseCamera = global::Miraren.Util.HouseViewUtil.GetHouseCamera(context.View, eventData.houseType);
				// Without a house camera the fly-up starts at screen origin (Vector3.zero).
				UnityEngine.Vector3 start = houseCamera?.WorldToScreenPoint(placementPt.transform.position) ?? UnityEngine.Vector3.zero;
				global::Miraren.AdorableGarden.View.LootGainSubView lootGainSubView = global::MetaManager.instance.view.GetSubView<global::Miraren.AdorableGarden.View.LootGainSubView>();
				// Houses shown on the persistent UI use FlyUpLoot's defaults. All other houses
				// pass overlayAbove false explicitly.
				if (global::Miraren.AdorableGarden.Model.HouseTypeExt.IsHouseViewOnPersistentUI(eventData.houseType.category))
				{
					lootGainSubView.FlyUpLoot(context.Game, context.View, reward, start);
				}
				else
				{
					lootGainSubView.FlyUpLoot(context.Game, context.View, reward, start, null, null, overlayAbove: false);
				}
				// The level-up sound is stopped before the reward sound plays, so the two do not
				// overlap.
				AudioUtil.StopSound("SFX_HeartLevelUp");
				AudioUtil.PlaySound("SFX_RewardGain");
			}
		});
	}
}
