/*
 * Value-40 Easter candy in the points-3 group, covering five cells, (1,0), (0,1), (1,1), (1,2) and
 * (0,3), shown with prefab TreasureView_Easter_5A and registered under its class name.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure5ATileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure5ATileSet() : base(40, new Vector2Int[] {
																					new Vector2Int(1, 0),
																					new Vector2Int(0, 1),
																					new Vector2Int(1, 1),
																					new Vector2Int(1, 2),
																					new Vector2Int(0, 3)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_5A")) { }
	}
}
