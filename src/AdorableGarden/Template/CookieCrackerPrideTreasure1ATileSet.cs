/*
 * Defines a one-cell treasure piece at offset (0,0) that needs 20 points.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideTreasure1ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The first prefab string is shared by every Pride treasure, and the second is unique to
		/// this piece.
		/// </summary>
		public CookieCrackerPrideTreasure1ATileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[] { new UnityEngine.Vector2Int(0, 0) }, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/pride/prefabs", "TreasureView_Pride_1A"
				})) {}
	}
}
