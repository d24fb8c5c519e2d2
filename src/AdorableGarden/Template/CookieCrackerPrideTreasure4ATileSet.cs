/*
 * Defines a four-cell treasure piece that needs 30 points, the same as the three-cell pieces, with
 * a bundle-loaded prefab.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure4ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The four cells fill a complete 2-by-2 square from (0,0) to (1,1).
		/// </summary>
		public CookieCrackerPrideTreasure4ATileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(0, 0),
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_4A"
				})) {}
	}
}
