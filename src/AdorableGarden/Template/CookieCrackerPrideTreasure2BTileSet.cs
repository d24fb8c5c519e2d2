/*
 * Defines a two-cell treasure piece that needs 20 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure2BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// Unlike the diagonal 2A piece, the cells (0,0) and (0,1) stack in one column.
		/// </summary>
		public CookieCrackerPrideTreasure2BTileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(0, 0),
					new UnityEngine.Vector2Int(0, 1)
				},
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_2B"
				})) {}
	}
}
