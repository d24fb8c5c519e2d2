/*
 * Defines a three-cell treasure piece that needs 30 points.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure3BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// Its L-shaped cells in a 2-by-2 box match the 3A piece exactly, so only the prefab name
		/// differs.
		/// </summary>
		public CookieCrackerNewYearTreasure3BTileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(0, 0),
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_3B"
				})) {}
	}
}
