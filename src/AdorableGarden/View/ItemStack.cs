using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A pile of items: Children from the bottom (first) to the top (last), the child at index n
    /// sitting at y = n * itemHeight, at most maxCount of them; weight is how often the pile is
    /// picked for a new item (ItemStackExt).
    /// </summary>
    public class ItemStack : MonoBehaviour
    {
        public Transform container;
        public float weight;
        public int maxCount;
        public float itemHeight;
        public float maxItemOffset;
        /// <summary>
        /// Seconds an item takes to drop onto the pile.
        /// </summary>
        public float dropSec;
        public float ReverseWeight;
        public LinkedList<ItemStackObject> Children = new LinkedList<ItemStackObject>();

        public int Count => Children.Count;

        public void Unload() => ItemStackExt.Unload(this);

        public void Clear() => ItemStackExt.Clear(this);

        public ItemStackObject RemoveLastStaticChild() => ItemStackExt.RemoveLastStaticChild(this);

        public void AddChildToTopOfStack(ItemStackObject item) => ItemStackExt.AddChildToTopOfStack(this, item);

        public int GetChildIndex(ItemStackObject item) => ItemStackExt.GetChildIndex(this, item);

        public void AddChildToTopOfStackFrom(ItemStackObject item, float delay) => ItemStackExt.AddChildToTopOfStackFrom(this, item, delay);

        public Vector2 GetChildLocalPos(int childIndex) => ItemStackExt.GetChildLocalPos(this, childIndex);
    }
}
