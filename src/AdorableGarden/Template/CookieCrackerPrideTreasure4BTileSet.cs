/*
 * Defines a four-cell treasure piece that needs 30 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure4BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The cells fill a 3-by-2 box except (0,0) and (2,1), matching the Pride 4C piece exactly.
		/// </summary>
		public CookieCrackerPrideTreasure4BTileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(1, 0),
					new UnityEngine.Vector2Int(2, 0), 
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(1, 1)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_4B"
				})) {}
	}
}
