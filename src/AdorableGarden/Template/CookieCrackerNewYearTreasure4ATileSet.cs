/*
 * Defines a four-cell treasure piece that needs 30 points, the same as the three-cell pieces, with
 * a bundle-loaded view prefab.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure4ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells form a column at x=1 from y=0 to y=2, plus (0,1), in a 2-by-3 box.
		/// </summary>
		public CookieCrackerNewYearTreasure4ATileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1), 
					new UnityEngine.Vector2Int(1, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_4A"
				})) {}
	}
}
