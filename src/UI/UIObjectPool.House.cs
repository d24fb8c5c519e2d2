namespace Miraren.UI
{
    public partial class UIObjectPool
    {
        /// <summary>
        /// How many copies are taken from the pool now.
        /// </summary>
        public int inUseCount => used.Count;
    }
}
