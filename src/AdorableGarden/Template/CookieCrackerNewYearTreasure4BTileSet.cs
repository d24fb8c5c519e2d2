/*
 * Defines a four-cell treasure piece that needs 30 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure4BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells fill a 3-by-2 box except (0,0) and (2,1), the same offsets as the 4B pieces of
		/// other themes.
		/// </summary>
		public CookieCrackerNewYearTreasure4BTileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_4B"
				})) {}
	}
}
