/*
 * Defines a one-cell regular cookie at (0,0) whose only sprite differs from 1A and 1B by its last
 * string. It passes no scores.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerSchoolCookieRegular1CTileSet : CookieCrackerCookieTileSet
	{
		public CookieCrackerSchoolCookieRegular1CTileSet() : base(
			tiles: new[]
			{
				new UnityEngine.Vector2Int(0,0)
			},
			skyAssetSprites: new[]
			{
				new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Bundle, new[]
				{
					"festival/school/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1C"
				}),
			})
		{ }
	}
}
