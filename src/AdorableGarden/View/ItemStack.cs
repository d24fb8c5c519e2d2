using DG.Tweening;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// ItemStack; ItemStackExt holds its logic.
    /// </summary>
    public class ItemStack : MonoBehaviour
    {

        public void Unload() => ItemStackExt.Unload(this);

        public void Clear() => ItemStackExt.Clear(this);

        public ItemStackObject RemoveLastStaticChild() => ItemStackExt.RemoveLastStaticChild(this);

        public void AddChildToTopOfStack(ItemStackObject item) => ItemStackExt.AddChildToTopOfStack(this, item);

        public int GetChildIndex(ItemStackObject item) => ItemStackExt.GetChildIndex(this, item);

        public void AddChildToTopOfStackFrom(ItemStackObject item, float delay) => ItemStackExt.AddChildToTopOfStackFrom(this, item, delay);

        public Vector2 GetChildLocalPos(int childIndex) => ItemStackExt.GetChildLocalPos(this, childIndex);
    }
}
