/*
 * Value-30 Easter candy covering three cells, (1,0), (0,1) and (1,2), shown with prefab
 * TreasureView_Easter_3C and registered under its class name.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure3CTileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure3CTileSet() : base(30, new Vector2Int[] {
																					new Vector2Int(1, 0),
																					new Vector2Int(0, 1),
																					new Vector2Int(1, 2)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_3C")) { }
	}
}
