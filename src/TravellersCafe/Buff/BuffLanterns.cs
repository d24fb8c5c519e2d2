/*
 * Spawns gacha lanterns when the buff owner pays for a recipe at a cafe table during a lantern
 * gacha live event. OnBuffPay checks the payer, placement, first item and event type, then
 * requires visit charges and an elapsed cooldown from the BuffLimitedVisit base. Only then does it
 * call OnUnitVisitDone and the event controller's HandleSpawnLanterns. GetCDSecByCharges picks the
 * cooldown length from the charge count.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.Util;
using I2.Loc;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.Buff
{
	public class BuffLanterns : BuffLimitedVisit
	{
		/// <summary>
		/// Read only by the tooltip placeholders here.
		/// </summary>
		private int minLanterns = 7;
		private int maxLanterns = 10;

		public BuffLanterns() : base(4 * 60 * 60, 3)
		{
			des = new StringParamLoc(ScriptLocalization.BuffDes.BuffLanterns);
			desKeyToNames = InitAbilityDesKeyNames("_X1", "minLanterns", "_X2", "maxLanterns");
		}

		private bool IsTablePlacementId(string placementId)
		{
			if (string.IsNullOrEmpty(placementId))
			{
				return false;
			}

			return placementId.StartsWith("CafeTablePickup");
		}

		public override void OnBuffPay(GameLogicContext context, long unitInstanceId, Unit payer, string placementPointId, List<Item> paidItems)
		{
			if (payer.instanceId != unitInstanceId)
			{
				return;
			}

			if (!IsTablePlacementId(placementPointId))
			{
				return;
			}

			// is remote lantern order
			if (paidItems == null || paidItems.Count <= 0 || !paidItems[0].prop.HasFlag(Item.ItemProperty.RECIPE))
			{
				// no items or is not recipe
				return;
			}

			if (context.game.liveEventManager.liveEventSeasonData == null)
			{
				return;
			}

			// is gacha event
			var liveEventDef = LiveEventDefData.GetById(context.game.liveEventManager.liveEventSeasonData.id);
			if (liveEventDef == null || liveEventDef.eventType != Template.LiveEventType.GachaLantern)
			{
				return;
			}

			// consume charges
			if (RefreshAndGetVisitCharges(context.game) <= 0)
			{
				return;
			}

			var cont = SkyLiveEventController.GetControllerByEventType(liveEventDef.eventType) as SkyLiveEventLanternGachaController;

			// can be triggered once per cooldown period
			var cdUntil = GetCDUntil(context.game);
			// Charges are checked before the cooldown, so a call with charges left can still stop
			// here.
			var now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
			if (cdUntil > now)
			{
				return;
			}

			// consume visit charges and start cd here
			OnUnitVisitDone(context.game);

			cont.HandleSpawnLanterns(context);
		}

		protected override int GetCDSecByCharges(RandomUtil.Generator random, short numCharges)
		{
			// 2 charges give 480 to 600 seconds, 3 or 4 give 240 to 360, and any other count gives
			// 900 to 1200.
			switch (numCharges)
			{
				case 2:
					return random.Range(480, 600);
				case 3:
				case 4:
					return random.Range(240, 360);
				default:
					return random.Range(900, 1200);
			}
		}
	}
}
