/*
 * Value-40 Easter candy in the points-3 group, covering six cells, (1,0), (0,1), (1,1), (1,2),
 * (0,3) and (1,3), shown with prefab TreasureView_Easter_6A and registered under its class name.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure6ATileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure6ATileSet() : base(40, new Vector2Int[] {
																					new Vector2Int(1, 0),
																					new Vector2Int(0, 1),
																					new Vector2Int(1, 1),
																					new Vector2Int(1, 2),
																					new Vector2Int(0, 3),
																					new Vector2Int(1, 3)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_6A")) { }
	}
}
