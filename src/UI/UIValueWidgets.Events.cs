namespace Miraren.UI
{
    public partial class UIFillBarMulti
    {
        /// <summary>
        /// Where on the bar an empty and a full value sit (0..1), when the bar's art starts or ends
        /// short of its edges (the pet's evolution bar).
        /// </summary>
        public float fillStartOverride;
        public float fillEndOverride = 1f;
    }
}
