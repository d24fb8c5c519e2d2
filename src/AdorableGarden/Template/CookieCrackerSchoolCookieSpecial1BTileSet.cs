/*
 * Defines a one-cell special cookie with the same tile and score of 3 as the 1A special, differing
 * only in its sprite name.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerSchoolCookieSpecial1BTileSet : CookieCrackerCookieTileSet
	{
		public CookieCrackerSchoolCookieSpecial1BTileSet() : base(
			tiles: new[]
			{
				new UnityEngine.Vector2Int(0,0)
			},
			skyAssetSprites: new[]
			{
				new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Bundle, new[]
				{
					"festival/school/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1B"
				}),
			},
			scores: new []{ 3 })
		{ }
	}
}
