/*
 * Defines a second six-cell treasure piece at 40 points, which differs from the 6A piece in its
 * cell layout and prefab name.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerMothersDayTreasure6BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells fill a 3-by-3 box except (0,0), (0,2) and the centre (1,1).
		/// </summary>
		public CookieCrackerMothersDayTreasure6BTileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(2, 1),
					new UnityEngine.Vector2Int(1, 2),
					new UnityEngine.Vector2Int(2, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/mothersday/prefabs", "TreasureView_MothersDay_6B"
				})) {}
	}
}
