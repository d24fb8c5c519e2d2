/*
 * Value-20 Easter candy covering one cell at the origin, shown with prefab TreasureView_Easter_1B
 * and registered under its class name.
 */
using Miraren;
using UnityEngine;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterTreasure1BTileSet : CookieCrackerTreasureTileSet
	{
		public CookieCrackerEasterTreasure1BTileSet() : base(20, new Vector2Int[] { new Vector2Int(0, 0) }, 
												new SkyAssetPrefab(AssetLoadType.Bundle, "festival/easter/prefabs", "TreasureView_Easter_1B")) { }
	}
}
