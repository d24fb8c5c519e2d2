using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A resource's icon and count as shown on a counter.
    /// </summary>
    public partial class UIResource : MonoBehaviour
    {
        public SpecType specType;
        public TMP_Text countText;

        public long count { get; private set; }

        public void SetResource(SpecType specType)
        {
            this.specType = specType;
        }

        public UIResource SetCount(long count)
        {
            this.count = count;
            countText?.SetText(count.ToString());
            return this;
        }

        /// <summary>
        /// Clears the shown count, so a pooled counter does not show its last number when reused.
        /// </summary>
        public void Unload()
        {
            count = 0;
            countText?.SetText(string.Empty);
        }
    }
}
