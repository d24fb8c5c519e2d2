/*
 * Value-30 Easter candy covering three cells, (0,0), (1,0) and (0,1), shown with prefab
 * TreasureView_Easter_3B and registered under its class name.
 */
using Miraren;
using UnityEngine;


namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure3BTileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure3BTileSet() : base(30, new Vector2Int[] {
																					new Vector2Int(0, 0),
																					new Vector2Int(1, 0),
																					new Vector2Int(0, 1)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_3B")) { }
	}
}
