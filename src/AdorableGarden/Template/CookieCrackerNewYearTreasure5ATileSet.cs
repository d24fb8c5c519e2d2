/*
 * Defines a five-cell treasure piece that needs 40 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure5ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells fill the whole 3-by-2 box except (0,0): two cells in row y=0 and three in row
		/// y=1.
		/// </summary>
		public CookieCrackerNewYearTreasure5ATileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1),
					new UnityEngine.Vector2Int(2, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_5A"
				})) {}
	}
}
