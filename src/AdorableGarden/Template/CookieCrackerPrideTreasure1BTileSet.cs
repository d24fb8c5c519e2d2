/*
 * Defines a one-cell treasure piece at (0,0) that needs 20 points.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure1BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// It matches the 1A piece in cells and points and differs only in its prefab name.
		/// </summary>
		public CookieCrackerPrideTreasure1BTileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[] { new UnityEngine.Vector2Int(0, 0) }, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_1B"
				})) {}
	}
}
