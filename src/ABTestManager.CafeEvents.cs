namespace Miraren
{
    public partial class ClientData
    {
        /// <summary>
        /// The battle pass purchase button's look: yellow once the pass is bought, green before.
        /// </summary>
        public SkyAssetSprite buttonRectSprite_Y = new SkyAssetSprite("shared/ui/textures", "ButtonRect_Y");
        public SkyAssetSprite buttonRectSprite_G = new SkyAssetSprite("shared/ui/textures", "ButtonRect_G");
    }
}
