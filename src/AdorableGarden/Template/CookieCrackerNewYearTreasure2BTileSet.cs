/*
 * Defines a two-cell treasure piece that needs 20 points.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure2BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// Its diagonal cells (1,0) and (0,1) match the 2A piece exactly, so only the prefab name
		/// tells them apart.
		/// </summary>
		public CookieCrackerNewYearTreasure2BTileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1)
				},
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_2B"
				})) {}
	}
}
