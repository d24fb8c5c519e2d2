namespace Miraren.AdorableGarden.View
{
    public partial class SpriteSelector
    {
        /// <summary>
        /// Shows the sprite at the index.
        /// </summary>
        public void SetSpriteIndex(int spriteIndex)
        {
            selectedIndex = spriteIndex;
        }
    }
}
