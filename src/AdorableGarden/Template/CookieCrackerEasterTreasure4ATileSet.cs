/*
 * Value-30 Easter candy covering four cells, (2,0), (1,1), (1,2) and (0,3), shown with prefab
 * TreasureView_Easter_4A and registered under its class name.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure4ATileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure4ATileSet() : base(30, new Vector2Int[] {
																					new Vector2Int(2, 0),
																					new Vector2Int(1, 1),
																					new Vector2Int(1, 2),
																					new Vector2Int(0, 3)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_4A")) { }
	}
}
