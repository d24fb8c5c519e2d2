/*
 * Defines a five-cell treasure piece that needs 40 points and is displayed with a prefab that the
 * two strings locate in a bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerMothersDayTreasure5ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The offsets span a 3-by-3 box: (1,0) on top, (0,1) and (1,1) in the middle row, then
		/// (1,2) and (2,2).
		/// </summary>
		public CookieCrackerMothersDayTreasure5ATileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1), 
					new UnityEngine.Vector2Int(1, 2), 
					new UnityEngine.Vector2Int(2, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/mothersday/prefabs", "TreasureView_MothersDay_5A"
				})) {}
	}
}
