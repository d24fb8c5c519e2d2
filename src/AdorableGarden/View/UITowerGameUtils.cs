/*
 * Small helpers for the tower screen. They build loot chests, and they open an overlay of a given
 * type by reusing an open instance or by creating one from a prefab loaded by name from a fixed
 * shared path.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
	public static class UITowerGameUtils
	{
		public static LootChest GetLootChest(SpecType specType, IdleNum idleNum = default)
		{
			return new LootChest(specType, idleNum);
		}

		public static LootChest GetFoodLootChest(int amount = 0)
		{
			return new LootChest(SpecType.AccessoryShadow, new(amount));
		}

		public static T OpenTowerOverlay<T>(
			string overlayId) where T : UIOverlay
		{
			var prefab = LoadPrefab(overlayId);
			OverlaySubView overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();

			var toRet = overlaySubView.GetOpenedOverlay<T>();
			// A new overlay is created only when none of type T is open, so repeated calls reuse
			// one instance.
			if (toRet == null)
			{
				toRet = overlaySubView.Create<T>(prefab);
			}
			overlaySubView.Open(toRet);

			return toRet;
		}

		public static SkyAssetPrefab LoadPrefab(string prefabName)
		{
			var path = "event/pet/shared/prefabs";
			return new SkyAssetPrefab(AssetLoadType.PackageLocalized, new[] { path, prefabName });
		}
	}
}
