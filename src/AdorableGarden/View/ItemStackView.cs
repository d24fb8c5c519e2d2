using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Items spread over several weighted piles (stacks), their number following a food value;
    /// a seeded generator picks the piles (ItemStackViewExt).
    /// </summary>
    public partial class ItemStackView : MonoBehaviour
    {
        public ItemStack[] stacks;
        public UIObjectPool itemPool;
        /// <summary>
        /// Seconds between the drops of items added together.
        /// </summary>
        public float dropGapSec;
        public RandomUtil.Generator RandomGen;
        public float TotalWeight;
        public float TotalReverseWeight;
        public int ItemCount;

        public void Initialize(int randomSeed, int count) => ItemStackViewExt.Initialize(this, randomSeed, count);

        public void Unload() => ItemStackViewExt.Unload(this);

        public void SetCountAnimated(int totalCount) => ItemStackViewExt.SetCountAnimated(this, totalCount);
    }
}
