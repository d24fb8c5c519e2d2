/*
 * Defines a six-cell treasure piece that needs 40 points, the highest Pride threshold, with its
 * view prefab loaded from a bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure6ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells span a 3-wide, 4-tall box, running from y=0 to y=3, with one or two cells per
		/// row.
		/// </summary>
		public CookieCrackerPrideTreasure6ATileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(1, 1),
					new UnityEngine.Vector2Int(1, 2),
					new UnityEngine.Vector2Int(2, 2),
					new UnityEngine.Vector2Int(0, 3),
					new UnityEngine.Vector2Int(1, 3)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_6A"
				})) {}
	}
}
