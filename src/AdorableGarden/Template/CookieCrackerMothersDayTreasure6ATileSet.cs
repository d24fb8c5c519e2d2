/*
 * Defines a six-cell treasure piece that needs 40 points, the same as the five-cell piece, with
 * its view prefab loaded from a bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerMothersDayTreasure6ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The six cells fill a 3-by-3 box except (0,0), (0,2) and (2,2).
		/// </summary>
		public CookieCrackerMothersDayTreasure6ATileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1),
					new UnityEngine.Vector2Int(2, 1),
					new UnityEngine.Vector2Int(1, 2),
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/mothersday/prefabs", "TreasureView_MothersDay_6A"
				})) {}
	}
}
