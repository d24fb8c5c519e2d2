/*
 * Value-30 Easter candy covering three cells, (1,0), (0,1) and (1,1), shown with prefab
 * TreasureView_Easter_3A and registered under its class name.
 */
using Miraren;
using UnityEngine;


namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure3ATileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure3ATileSet() : base(30, new Vector2Int[] {
																					new Vector2Int(1, 0),
																					new Vector2Int(0, 1),
																					new Vector2Int(1, 1)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_3A")) { }
	}
}
