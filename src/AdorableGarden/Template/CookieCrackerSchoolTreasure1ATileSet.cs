/*
 * Defines a one-cell treasure piece at offset (0,0) that needs 20 points.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerSchoolTreasure1ATileSet : CookieCrackerTreasureTileSet
	{
		/// <summary>
		/// The first prefab string is shared by every School treasure, and the second is unique to
		/// this piece.
		/// </summary>
		public CookieCrackerSchoolTreasure1ATileSet() : base(
				requiredPoints: 20,
				tiles: new UnityEngine.Vector2Int[] { new UnityEngine.Vector2Int(0, 0) }, 
				skyAssetPrefab: new Miraren.SkyAssetPrefab(Miraren.AssetLoadType.Bundle, new string[]
				{
					"festival/school/prefabs", "TreasureView_School_1A"
				})) {}
	}
}
