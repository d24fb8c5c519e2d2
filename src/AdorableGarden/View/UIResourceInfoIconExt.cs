/*
 * Refreshes a resource info icon when its resource changes, using the sprite that matches its spec
 * type and icon type.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class UIResourceInfoIconExt
    {
        public static void OnResourceChanged(BaseGame game, UIResourceInfoIcon info)
        {
            // Without a sprite renderer, or for an unsupported type, nothing changes and the old
            // sprite stays.
            if (info.spriteRenderer == null || !UIResourceInfoExt.IsSupportedType(info.SpecType)) return;

            var iconSprite = info.SpecType.GetSpriteAssetByIconType(info.iconType);
            info.spriteRenderer.SetAndUpdateSprite(iconSprite);
        }
    }
}
