/*
 * Defines a five-cell treasure piece that needs 40 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure5BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The rows in a 3-by-3 box are (1,0) and (2,0), then (0,1) and (1,1), then (0,2) alone.
		/// </summary>
		public CookieCrackerNewYearTreasure5BTileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1),
					new UnityEngine.Vector2Int(0, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_5B"
				})) {}
	}
}
