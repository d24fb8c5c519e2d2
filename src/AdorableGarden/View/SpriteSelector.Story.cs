namespace Miraren.AdorableGarden.View
{
    public partial class SpriteSelector
    {
        public void SetSpriteIndex(int spriteIndex)
        {
            selectedIndex = spriteIndex;
        }
    }
}
