/*
 * Defines a six-cell treasure piece that needs 40 points, the highest threshold among the New Year
 * treasures.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure6ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells fill a 3-by-3 box except the corners (0,0), (2,0) and (0,2).
		/// </summary>
		public CookieCrackerNewYearTreasure6ATileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1),
					new UnityEngine.Vector2Int(2, 1),
					new UnityEngine.Vector2Int(1, 2), 
					new UnityEngine.Vector2Int(2, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_6A"
				})) {}
	}
}
