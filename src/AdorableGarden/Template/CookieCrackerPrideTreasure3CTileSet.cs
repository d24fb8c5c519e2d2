/*
 * Defines a three-cell treasure piece that needs 30 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure3CTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells (1,0), (0,1) and (0,2) sit in a 2-by-3 box, and (1,0) touches the column only
		/// at a corner.
		/// </summary>
		public CookieCrackerPrideTreasure3CTileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(0, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_3C"
				})) {}
	}
}
