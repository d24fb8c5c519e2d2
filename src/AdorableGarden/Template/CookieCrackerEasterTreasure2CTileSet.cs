/*
 * Value-20 Easter candy covering the vertical pair (0,0) and (0,1), shown with prefab
 * TreasureView_Easter_2C from the Easter prefab bundle.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure2CTileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure2CTileSet() : base(20, new Vector2Int[] {
																					new Vector2Int(0, 0),
																					new Vector2Int(0, 1)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_2C")) { }
	}
}
