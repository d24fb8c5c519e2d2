/*
 * Value-30 Easter candy covering four cells, (2,0), (0,1), (1,1) and (2,1), shown with prefab
 * TreasureView_Easter_4B and registered under its class name.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure4BTileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure4BTileSet() : base(30, new Vector2Int[] {
																					new Vector2Int(2, 0),
																					new Vector2Int(0, 1),
																					new Vector2Int(1, 1),
																					new Vector2Int(2, 1)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_4B")) { }
	}
}
