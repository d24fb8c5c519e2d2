namespace Miraren
{
    public partial class SkyAssetSprite
    {
        /// <summary>
        /// The bundle the sprite loads from.
        /// </summary>
        public string spriteBundleName => bundleName;

        /// <summary>
        /// The asset that holds the sprite: its atlas, or the sprite itself when it is no atlas part.
        /// </summary>
        public string spriteAssetName => atlasName ?? spriteName;
    }
}
