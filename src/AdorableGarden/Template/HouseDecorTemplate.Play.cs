namespace Miraren.AdorableGarden.Template
{
    public partial class HouseDecorTemplate
    {
        /// <summary>
        /// Hearts needed to unlock the decor.
        /// </summary>
        public int unlockHeart;
    }
}
