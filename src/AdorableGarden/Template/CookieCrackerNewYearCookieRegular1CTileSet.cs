/*
 * Defines a one-cell regular cookie at (0,0) whose only sprite differs from 1A and 1B by its last
 * string. It passes no scores.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearCookieRegular1CTileSet : CookieCrackerCookieTileSet
	{
		public CookieCrackerNewYearCookieRegular1CTileSet() : base(
			tiles: new[]
			{
				new UnityEngine.Vector2Int(0,0)
			},
			skyAssetSprites: new[]
			{
				new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Bundle, new[]
				{
					"festival/newyear/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C"
				}),
			})
		{ }
	}
}
