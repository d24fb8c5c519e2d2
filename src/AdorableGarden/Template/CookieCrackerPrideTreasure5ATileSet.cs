/*
 * Defines a five-cell treasure piece that needs 40 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure5ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// In a 3-by-3 box, (2,0) sits alone on the top row, above a 2-by-2 block from (0,1) to
		/// (1,2).
		/// </summary>
		public CookieCrackerPrideTreasure5ATileSet() : base(
				requiredPoints: 40,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1),
					new UnityEngine.Vector2Int(0, 2),
					new UnityEngine.Vector2Int(1, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_5A"
				})) {}
	}
}
