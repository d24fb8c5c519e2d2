/*
 * Keeps a stack of item sprites as a linked list of children laid out upward by itemHeight, each
 * with a small random horizontal jitter. Items are appended at the top either instantly or by a
 * coroutine that adds them to the list first and then lets them fall from above into their slot,
 * flagged IsAnimating while moving. Removal takes the topmost item that is not animating, and
 * Unload stops the coroutines before destroying every child. Positions come from GetChildLocalPos,
 * so an item's place in the list alone decides its height.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ItemStackExt
    {
        public static void Unload(ItemStack itemStack)
        {
            // Coroutines are stopped first so no drop animation keeps moving an item after Clear
            // has destroyed it.
            itemStack.StopAllCoroutines();
            Clear(itemStack);
        }

        public static void Clear(ItemStack itemStack)
        {
            // With no Children list this does nothing; otherwise each non-null item is destroyed
            // before the list is emptied.
            if (itemStack.Children != null)
            {
                foreach (var item in itemStack.Children)
                {
                    item?.Destroy();
                }

                itemStack.Children.Clear();
            }
        }

        public static ItemStackObject RemoveLastStaticChild(ItemStack itemStack)
        {
            // Walks from the top down and skips items still dropping, so an in-flight item is
            // never pulled out; returns null when the list is empty or every item is animating.
            // The returned item is not destroyed here, only unlinked and given the hide trigger.
            var node = itemStack.Children.Last;
            while (node != null)
            {
                var tmpNode = node.Previous;
                if (!node.Value.IsAnimating)
                {
                    itemStack.Children.Remove(node);
                    node.Value.PlayTrigger(ItemStackObjectExt.TRIGGER_HIDE);
                    return node.Value;
                }

                node = tmpNode;
            }

            return null;
        }

        public static void AddChildToTopOfStack(ItemStack itemStack, ItemStackObject item)
        {
            // The slot is read from itemStack.Count before the item is appended; e.g. with Count 3
            // and itemHeight 0.5 the item lands at y 1.5.
            var localPos = GetChildLocalPos(itemStack, itemStack.Count);

            itemStack.Children.AddLast(item);
            // worldPositionStays is false so the computed position is applied relative to the
            // container.
            item.transform.SetParent(itemStack.container, false);
            item.transform.localPosition = localPos;
        }

        public static int GetChildIndex(ItemStack itemStack, ItemStackObject item)
        {
            var i = 0;
            var node = itemStack.Children.First;
            while (node != null)
            {
                if (node.Value == item)
                {
                    return i;
                }

                i++;
                node = node.Next;
            }

            // Returns -1 when the item is not in the list.
            return -1;
        }

        public static void AddChildToTopOfStackFrom(ItemStack itemStack, ItemStackObject item, float delay)
        {
            itemStack.StartCoroutine(HandleDropChildFrom(itemStack, item, delay));
        }

        static IEnumerator HandleDropChildFrom(ItemStack itemStack, ItemStackObject item, float delay)
        {
            if (item == null)
            {
                yield break;
            }

            // The item joins the list at once, so during its delay and fall it already counts
            // toward Count and indices, and IsAnimating keeps RemoveLastStaticChild from taking
            // it.
            item.IsAnimating = true;
            AddChildToTopOfStack(itemStack, item);

            /////////////////////
            // Init
            var startLocalPos = GetChildLocalPos(itemStack, itemStack.Count + Random.Range(10, 18));
            // The start is 10 to 17 slots above the current top (the integer Random.Range excludes
            // 18), plus up to one itemHeight of vertical jitter either way.
            startLocalPos += new Vector2(0, Random.Range(-itemStack.itemHeight, itemStack.itemHeight));

            item.transform.localPosition = startLocalPos;

            if (delay > 0)
            {
                // Random delay
                delay = delay * Random.Range(0.9f, 1.2f);
                // While waiting out the randomized delay the object is hidden so it does not hover
                // at its start point.
                item.gameObject.SetActive(false);
                yield return new WaitForSeconds(delay);
                item.gameObject.SetActive(true);
            }

            var startY = startLocalPos.y;
            // Fall time varies by ±15% around dropSec.
            var dropTime = itemStack.dropSec * Random.Range(0.85f, 1.15f);
            var elapsedTime = 0f;

            var startChildIndex = GetChildIndex(itemStack, item);

            // This will be updated
            var targetLocalPos = GetChildLocalPos(itemStack, startChildIndex);

            /////////////////////
            // Drop
            while (elapsedTime < dropTime)
            {
                // Target might be updated
                var childIndex = GetChildIndex(itemStack, item);
                // If items below were removed during the fall the item's index shrinks, so the
                // target y is recomputed; only the target's y is used and the item keeps its start
                // x.
                if (childIndex != startChildIndex)
                {
                    targetLocalPos = GetChildLocalPos(itemStack, childIndex);
                }

                // InQuad easing makes the fall speed up toward the target.
                var y = DOVirtual.EasedValue(startY, targetLocalPos.y, elapsedTime / dropTime, Ease.InQuad);
                item.transform.localPosition = new Vector3(startLocalPos.x, y, 0);

                yield return null;
                // deltaTime is added after the yield, so the first frame draws the item at its
                // start position.
                elapsedTime += Time.deltaTime;
            }

            // Target might be updated
            var finalChildIndex = GetChildIndex(itemStack, item);
            if (finalChildIndex != startChildIndex)
            {
                targetLocalPos = GetChildLocalPos(itemStack, finalChildIndex);
            }

            // The loop exits once elapsedTime reaches dropTime without drawing the last eased
            // frame, so the item is snapped to its slot here.
            item.transform.localPosition = new Vector3(startLocalPos.x, targetLocalPos.y, 0);

            item.IsAnimating = false;
        }

        public static Vector2 GetChildLocalPos(ItemStack itemStack, int childIndex)
        {
            var localY = itemStack.itemHeight * childIndex;
            // x is drawn anew on every call, so two calls for the same index give different x.
            return new Vector2(Random.Range(-itemStack.maxItemOffset, itemStack.maxItemOffset), localY);
        }
    }
}
