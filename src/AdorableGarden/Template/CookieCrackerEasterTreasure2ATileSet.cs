/*
 * Value-20 Easter candy covering the two diagonal cells (1,0) and (0,1), shown with prefab
 * TreasureView_Easter_2A from the Easter prefab bundle.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure2ATileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure2ATileSet() : base(20, new Vector2Int[] {
																					new Vector2Int(1, 0),
																					new Vector2Int(0, 1)
																}, new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_2A")) { }
	}
}
