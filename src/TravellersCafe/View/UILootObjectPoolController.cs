/*
 * Extension methods that map a loot SpecType to a UI object pool and a display component. GetPool
 * returns the pool of the first mapping with a matching type and falls back to the EVENT_ITEM
 * mapping for event tokens; IsHaveType only tests that result. SetLootUIToAnchor points an anchor
 * at that pool and adds or fetches the component suited to the chest type, returning it as an
 * IChestHandler.
 */
using UnityEngine;

using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
	public static class UILootObjectPoolController
	{
		#region public functions
		public static UIObjectPool GetPool(this UILootObjectPool lootObjectPool, SpecType specType)
		{
			foreach (var mapping in lootObjectPool.mappings)
			{
				if (mapping.specType == specType)
				{
					return mapping.pool;
				}
            }

			// An event token with no mapping of its own borrows the pool mapped to EVENT_ITEM.
			if (specType.IsEventToken())
			{
				return lootObjectPool.GetPool(SpecType.EVENT_ITEM);
			}

			return null;
        }

		public static bool IsHaveType(this UILootObjectPool lootObjeectPool, SpecType specType)
		{
			return lootObjeectPool.GetPool(specType) != null;
		}

		public static IChestHandler SetLootUIToAnchor(this UILootObjectPool lootObjectPool, LootData.Chest chest, UIAnchor anchorLoot)
		{
			if (anchorLoot == null || chest == null)
				return null;

			var pool = lootObjectPool.GetPool(chest.specType);
			if (pool != null)
			{
				anchorLoot.SetObjectPool(pool);

				// These checks run before the switch, so a type matching any of them gets a
				// UIResource even if it also has a case below.
				if (chest.specType.IsResource() || chest.specType.IsEventToken() || chest.specType.IsEventConsumable())
				{
					return anchorLoot.AddOrGetChild<UIResource>();
				}

				switch (chest.specType)
				{
					case SpecType.CHEST:
					case SpecType.JUNK_CHEST:
						return anchorLoot.AddOrGetChild<DecorInfo>();

					case SpecType.BATTLER:
					case SpecType.MANAGER:
					case SpecType.UPGRADER:
						return anchorLoot.AddOrGetChild<UnitInfo>();

					case SpecType.SKIN_BK_GENERAL:
					case SpecType.SKIN_BK_GOLD:
						{
							// If AddOrGetChild returns null, the break leads on to the perk check
							// and possibly a null result.
							var skinInfo = anchorLoot.AddOrGetChild<SkinInfo>();
							if (skinInfo != null)
								return skinInfo;
						}
						break;

					case SpecType.MANAGER_PACK:
						{
							var unitInfo = anchorLoot.AddOrGetChild<UnitInfo>();
							if (unitInfo != null)
								return unitInfo;
						}
						break;

					case SpecType.BREAD:
						{
							var breadInfo = anchorLoot.AddOrGetChild<BreadInfo>();
							if (breadInfo != null)
								return breadInfo;
						}
                        break;

					case SpecType.EVENT_LIFT_PON:
						{
							var resInfo = anchorLoot.AddOrGetChild<UIResource>();
							if (resInfo != null)
								return resInfo;
						}
                        break;
				}
			}

			// Reached when no pool matched or the switch returned nothing. Perk types still get a
			// PerkInfo even though no pool was set on the anchor in the no-pool case.
			if (chest.specType.IsPerk())
			{
				return anchorLoot.AddOrGetChild<PerkInfo>();
			}

			return null;
		}
		#endregion
	}
}
