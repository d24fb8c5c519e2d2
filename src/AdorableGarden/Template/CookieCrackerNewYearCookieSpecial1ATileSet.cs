/*
 * Defines a one-cell special cookie at (0,0) with one bundle sprite. It passes a single-entry
 * scores array holding 3, where the regular cookies pass none.
 */
namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerNewYearCookieSpecial1ATileSet : CookieCrackerCookieTileSet
	{
		public CookieCrackerNewYearCookieSpecial1ATileSet() : base(
			tiles: new[]
			{
				new UnityEngine.Vector2Int(0,0)
			},
			skyAssetSprites: new[]
			{
				new Miraren.SkyAssetSprite(Miraren.AssetLoadType.Bundle, new[]
				{
					"festival/newyear/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A"
				}),
			},
			scores: new []{ 3 })
		{ }
	}
}
