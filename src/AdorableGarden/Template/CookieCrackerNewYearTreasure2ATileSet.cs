/*
 * Defines a two-cell treasure piece that needs 20 points, the same as the one-cell pieces.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure2ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells (1,0) and (0,1) touch only at a corner inside a 2-by-2 box.
		/// </summary>
		public CookieCrackerNewYearTreasure2ATileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1)
				},
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_2A"
				})) {}
	}
}
