/*
 * Helpers for AI units. Pay turns an array of loot chests into items created in the payer's room
 * at a placement's position, then passes the whole list to SpecialUnitsBuffManager.OnBuffPay.
 * GetClosestPlacementId picks the placement point nearest a unit by squared distance.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.Loot;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.Util;
using UnityEngine;
using Chest = LootData.Chest;

namespace Miraren.TravellersCafe.AI
{
	public static class AIUtil
	{
		public static List<Item> Pay(GameLogicContext context, Unit payer, string placementId, Chest[] rewards, string groupId, Item.ItemProperty prop)
		{
			Room room = context.game.GetRoomByUnit(payer);
			Vector2 pos = context.game.GetPlacementPosInRoomSpaceById(placementId);
			List<Item> itemList = new List<Item>();
			// One item per chest, in array order; an empty array gives an empty list, and
			// OnBuffPay is still called.
			for (int i = 0; i < rewards.Length; i++)
			{
				Chest chest = rewards[i];
				ItemData itemData = null;
				SpecType specType = chest.specType;
				// Food chests name their exact item through dropType, while every other spec type
				// maps to its item data through ToItemData.
				switch(specType) {
				case SpecType.FOOD:
				case SpecType.FOOD_L2:
					itemData = ItemData.GetItemById(chest.dropType); // use dropType
					break;
				default:
					itemData = chest.specType.ToItemData();
					break;
				}

				if (itemData == null) {
					SkyDebug.LogError("[AIUnit].ProcessAIActionPay No ItemData for: " + chest.specType);
					// Stops at the first chest with no item data and returns only the items made
					// so far, without calling OnBuffPay.
					return itemList;
				}
					
				// The group key joins the caller's groupId and the chest spec type with a hyphen,
				// e.g. "tip" and FOOD give "tip-FOOD".
				Item item = room.CreateItem(itemData, payer, pos, chest, groupId + "-" + chest.specType, prop);
				itemList.Add(item);
			}

			SpecialUnitsBuffManager.OnBuffPay(context, payer, placementId, itemList);
			return itemList;
		}

		public static string GetClosestPlacementId(GameLogicContext context, IEnumerable<string> placementIds, Unit owner) {
			Vector2 curPos = ((TemplateObject)owner).GetPos(context.game);
			string closestPlacementId = null;
			// Starting at float.MaxValue lets any real distance win; with no ids the result is
			// null. Squared distances order the same as true distances, so no square root is
			// needed.
			float closestDisSqr = float.MaxValue;
			foreach (string placementId in placementIds) {
				View.PlacementPoint pp = context.view.GetPlacementPointById(placementId);
				float curDisSqr = (pp.GetPositionInRoomSpace() - curPos).sqrMagnitude;
				if (curDisSqr < closestDisSqr) {
					closestDisSqr = curDisSqr;
					closestPlacementId = pp.placementId;
				}
			}

			return closestPlacementId;
		}

	}
}
