/*
 * Defines a three-cell treasure piece that needs 30 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure3ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells form an L in a 2-by-2 box, leaving (1,1) empty.
		/// </summary>
		public CookieCrackerNewYearTreasure3ATileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(0, 0),
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_3A"
				})) {}
	}
}
