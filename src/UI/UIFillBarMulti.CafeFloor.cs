using UnityEngine.UI;

namespace Miraren.UI
{
    public partial class UIFillBarMulti
    {
        /// <summary>
        /// One bar of the widget, as its fill image.
        /// </summary>
        public class FillBarData
        {
            public Image imageFill;
        }

        /// <summary>
        /// The bars, in the order of fills (e.g. to tint a heart's fill).
        /// </summary>
        public FillBarData[] fillBarData => System.Array.ConvertAll(fills, fill => new FillBarData { imageFill = fill });
    }
}
