/*
 * Regular Easter cookie occupying one cell at the origin, drawn with sprite Cookie_Regular_1B and
 * registered under its class name; no HP override.
 */
using Miraren;

namespace Miraren.AdorableGarden.Template
{
	public class CookieCrackerEasterCookieRegular1BTileSet : CookieCrackerCookieTileSet
	{
		public CookieCrackerEasterCookieRegular1BTileSet() : base(new UnityEngine.Vector2Int[] {
			new UnityEngine.Vector2Int(0, 0)
		}, new SkyAssetSprite[] { new SkyAssetSprite(AssetLoadType.Bundle,
										"festival/easter/textures.hd", "CookieCracker_Cookies", "Cookie_Regular_1B"
		)}) { }
	}
}
