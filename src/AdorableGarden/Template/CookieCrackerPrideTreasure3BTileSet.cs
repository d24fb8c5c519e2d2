/*
 * Defines a three-cell treasure piece that needs 30 points, with its view prefab loaded from a
 * bundle.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure3BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// All three cells lie at x=0, forming a straight column from y=0 to y=2.
		/// </summary>
		public CookieCrackerPrideTreasure3BTileSet() : base(
				requiredPoints: 30,
				tiles: new UnityEngine.Vector2Int[]
				{
					new UnityEngine.Vector2Int(0, 0),
					new UnityEngine.Vector2Int(0, 1),
					new UnityEngine.Vector2Int(0, 2)
				}, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_3B"
				})) {}
	}
}
