namespace Miraren
{
    public partial class SkyAssetSpriteRenderer
    {
        /// <summary>
        /// Lets go of the shown sprite; the renderer stays hidden until it is given another.
        /// </summary>
        public void Unload() => SetAndUpdateSprite(null);
    }
}
