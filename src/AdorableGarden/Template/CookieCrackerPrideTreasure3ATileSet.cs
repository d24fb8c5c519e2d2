/*
 * Defines a three-cell treasure piece that needs 30 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure3ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells fill a 2-by-2 box except (0,0), forming an L turned the other way from an
		/// origin-anchored one.
		/// </summary>
		public CookieCrackerPrideTreasure3ATileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_3A"
				})) {}
	}
}
