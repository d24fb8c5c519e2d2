using Miraren;

namespace Miraren.AdorableGarden.Template
{
	// can't be named CookieCrackerEasterCookieSpecial1A because it clashes with the tex name
	public class CookieCrackerEasterCookieSpecial1ATileSet : CookieCrackerCookieTileSet
	{
		/// <summary>
		/// Single cell with hp overwritten to 3. It shares the size-1 special group with 1B.
		/// </summary>
		public CookieCrackerEasterCookieSpecial1ATileSet() : base(new UnityEngine.Vector2Int[] {
			new UnityEngine.Vector2Int(0, 0)
		}, new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.Bundle,
										"festival/easter/textures.hd", "CookieCracker_Cookies", "Cookie_Special_1A"
		)}, new int[] { 3 }) { }
	}
}
