/*
 * Defines a one-cell regular cookie at (0,0) with one bundle sprite. It passes no scores argument,
 * so the base constructor's default for that parameter applies.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerPrideCookieRegular1ATileSet : CookieCrackerCookieTileSet
	{
		public CookieCrackerPrideCookieRegular1ATileSet() : base(
			tiles: new[]
			{
				new UnityEngine.Vector2Int(0,0)
			},
			skyAssetSprites: new[]
			{
				new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Bundle, new[]
				{
					"festival/pride/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1A"
				}),
			})
		{ }
	}
}
