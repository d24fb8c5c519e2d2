/*
 * Defines a one-cell treasure piece at (0,0) that needs 20 points.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearTreasure1BTileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// It matches the 1A piece in cells and points and differs only in its prefab name.
		/// </summary>
		public CookieCrackerNewYearTreasure1BTileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[] { new UnityEngine.Vector2Int(0, 0) }, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/newyear/prefabs", "TreasureView_NewYear_1B"
				})) {}
	}
}
