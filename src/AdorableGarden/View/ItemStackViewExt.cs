/*
 * Fills a set of weighted item stacks to show an amount: CalculateCanCount turns the amount into
 * an item count, and each item goes to a stack picked by weighted random draw from a generator
 * seeded in Initialize. Initialize rebuilds the stacks instantly, while SetCountAnimated handles
 * only the difference, dropping new items in with staggered delays or removing items from stacks
 * drawn by inverse weight. FlyTo moves one item toward a target on screen and then destroys it.
 * Initialize must run first, since the other calls use RandomGen and the total weights it sets.
 */
using System.Collections;
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class ItemStackViewExt
    {
        public static void Initialize(ItemStackView stackView, int randomSeed, int count)
        {
            // The same seed and count give the same stack choices.
            stackView.RandomGen = new RandomUtil.Generator(randomSeed);

            var totalWeight = 0f;
            var totalReverseWeight = 0f;
            foreach (var stack in stackView.stacks)
            {
                ItemStackExt.Clear(stack);
                // Inverse weights drive removal; e.g. weights 1, 2 and 4 give reverse weights 1,
                // 0.5 and 0.25, so the weight-4 stack gets the most additions and the fewest
                // removals.
                stack.ReverseWeight = 1 / stack.weight;
                totalWeight += stack.weight;
                totalReverseWeight += stack.ReverseWeight;
            }

            stackView.TotalWeight = totalWeight;
            stackView.TotalReverseWeight = totalReverseWeight;

            stackView.ItemCount = CalculateCanCount(count);
            for (var i = 0; i < stackView.ItemCount; i++)
            {
                var stack = GetNextRandomStack(stackView, stackView.TotalWeight, stackView.stacks);
                // Initial items are placed without any drop animation.
                AddToStackInstant(stackView, stack);
            }
        }

        public static void Unload(ItemStackView stackView)
        {
            stackView.RandomGen = null;
            stackView.itemPool.ReleaseAll();
            foreach (var stack in stackView.stacks)
            {
                stack.Unload();
            }

            stackView.StopAllCoroutines();
        }

        public static void SetCountAnimated(ItemStackView stackView, int totalCount)
        {
            var lastCount = stackView.ItemCount;
            var itemCount = CalculateCanCount(totalCount);
            // Equal counts after conversion mean nothing to animate, even if totalCount changed.
            if (itemCount == lastCount)
            {
                return;
            }

            // ItemCount is set before the animations run, so a later call diffs against the new
            // count.
            stackView.ItemCount = itemCount;

            //////////
            // Handle different actions in each scenario
            if (itemCount < lastCount)
            {
                // Remove some items
                var diffCount = lastCount - itemCount;
                // Each removal draws a stack again, so several items can come from the same stack.
                for (var i = 0; i < diffCount; i++)
                {
                    var stack = GetRandomStackToRemove(stackView, stackView.TotalReverseWeight, stackView.stacks);
                    RemoveFromStack(stackView, stack);
                }
            }
            else
            {
                // Add some items
                var addIndex = 0;
                for (var i = lastCount; i < stackView.ItemCount; i++)
                {
                    // Delays grow by dropGapSec per item, e.g. 0, 0.1 and 0.2 seconds for three
                    // items with a gap of 0.1; a zero delay makes that item drop at once without
                    // being hidden.
                    var startTime = stackView.dropGapSec * addIndex;
                    var stack = GetNextRandomStack(stackView, stackView.TotalWeight, stackView.stacks);
                    AddToStackFrom(stackView, startTime, stack);
                    addIndex++;
                }
            }
        }

        static ItemStack GetNextRandomStack(ItemStackView stackView, float totalWeight, ItemStack[] stacks)
        {
            ItemStack result = null;
            for (var i = 10; // Set limit to avoid stucking
                 result == null && i > 0;
                 i--)
            {
                // Roulette-wheel draw: with weights 1 and 3 (total 4) a roll of 2.5 passes the
                // first cumulative total of 1 and stops at 4, picking the second stack.
                var randTotalWeight = stackView.RandomGen.Range(0, totalWeight);
                var currTotalWeight = 0f;
                for (var k = 0; k < stacks.Length; k++)
                {
                    currTotalWeight += stacks[k].weight;
                    if (randTotalWeight <= currTotalWeight)
                    {
                        // A roll landing on a full stack ends that try with no result, so up to 10
                        // tries are made before falling back.
                        if (stacks[k].Count < stacks[k].maxCount)
                        {
                            result = stacks[k];
                        }

                        break;
                    }
                }
            }

            // Pick anyone
            if (result == null)
            {
                // The fallback takes the first stack in array order that still has room.
                for (var k = 0; k < stacks.Length; k++)
                {
                    if (stacks[k].Count < stacks[k].maxCount)
                    {
                        result = stacks[k];
                        break;
                    }
                }
            }

            // In case some edge case edn this happened
            if (result == null)
            {
                // When every stack is full a random stack is returned anyway, which can push it
                // past maxCount.
                var randIndex = stackView.RandomGen.Range(0, stacks.Length);
                result = stacks[randIndex];
            }

            return result;
        }

        static ItemStack GetRandomStackToRemove(ItemStackView stackView, float totalReverseWeight, ItemStack[] stacks)
        {
            ItemStack result = null;
            for (var i = 10; // Set limit to avoid stucking
                 result == null && i > 0;
                 i--)
            {
                var randTotalWeight = stackView.RandomGen.Range(0, totalReverseWeight);
                var currTotalWeight = 0f;
                for (var k = 0; k < stacks.Length; k++)
                {
                    currTotalWeight += stacks[k].ReverseWeight;
                    // Unlike the add draw, an empty stack does not end the try; the scan moves on
                    // to the next stack that has items.
                    if (randTotalWeight <= currTotalWeight && stacks[k].Count > 0)
                    {
                        result = stacks[k];
                        break;
                    }
                }
            }

            // Pick anyone
            if (result == null)
            {
                for (var k = 0; k < stacks.Length; k++)
                {
                    if (stacks[k].Count > 0)
                    {
                        result = stacks[k];
                        break;
                    }
                }
            }

            // Returns null only when every stack is empty.
            return result;
        }

        static ItemStackObject AddToStackInstant(ItemStackView stackView, ItemStack stack)
        {
            if (stack == null)
            {
                return null;
            }

            // The item comes from the shared pool and is put in its slot at once.
            var item = stackView.itemPool.Get<ItemStackObject>();
            ItemStackExt.AddChildToTopOfStack(stack, item);
            return item;
        }

        static ItemStackObject AddToStackFrom(ItemStackView stackView, float delay, ItemStack stack)
        {
            if (stack == null)
            {
                return null;
            }

            var item = stackView.itemPool.Get<ItemStackObject>();
            // Placement is left to the stack's coroutine, which adds the item to the list and then
            // animates it.
            ItemStackExt.AddChildToTopOfStackFrom(stack, item, delay);
            return item;
        }

        static void RemoveFromStack(ItemStackView stackView, ItemStack stack)
        {
            ItemStackExt.RemoveLastStaticChild(stack);
        }

        // [canValue, each item needs this value]
        private static (int, int)[] CanToCountValue =
        {
            (10, 1),
            (50, 2),
            (100, 3),
            (150, 4),
            (200, 5),
            (500, 8),
            (int.MaxValue, 12)
        };

        /// <summary>
        /// Each tier converts the part of foodValue between the previous bound and its own at its
        /// own rate, rounding up; e.g. 60 gives 10/1 = 10, then 40/2 = 20, then 10/3 rounded up to
        /// 4, for 34 items. The int.MaxValue bound lets the last tier take everything above 500 and
        /// ends the loop.
        /// </summary>
        static int CalculateCanCount(int foodValue)
        {
            var totalCount = 0;
            var lastMaxFoodValue = 0;

            foreach (var (maxFoodValue, divider) in CanToCountValue)
            {
                var minFoodValue = Mathf.Min(maxFoodValue, foodValue);
                var diffFoodValue = minFoodValue - lastMaxFoodValue;
                // Float division lets CeilToInt round a partial unit up to a whole item.
                totalCount += Mathf.CeilToInt(diffFoodValue / (float)divider);

                if (foodValue <= maxFoodValue)
                {
                    break;
                }

                lastMaxFoodValue = maxFoodValue;
            }

            return totalCount;
        }

        public static IEnumerator FlyTo(ItemStackObject item, Transform target)
        {
            if (item == null)
            {
                yield break;
            }

            // IsAnimating keeps RemoveLastStaticChild from taking the item while it flies.
            item.IsAnimating = true;

            var duration = 0.3f;
            var camera = Camera.main;
            // The path is interpolated in screen space, and ScreenToWorldPoint reuses each point's
            // screen depth when converting back.
            var fromScreenPos = camera.WorldToScreenPoint(item.transform.position);
            var toScreenPos = camera.WorldToScreenPoint(target.position);

            // The last key at time 1.5 runs past the end of the move, so the scale keeps settling
            // after the item arrives.
            var scaleCurve = new AnimationCurve(
                new Keyframe(0, 1f, 2f, 2f),
                new Keyframe(0.15f, 1.45f, 0, 0),
                new Keyframe(0.65f, 1.2f, -0.5f, -0.5f),
                new Keyframe(0.9f, 1.05f, -0.2f, -0.2f),
                new Keyframe(1.5f, 1f, 0f, 0f)
            );

            var elapsedTime = 0f;
            while (elapsedTime < duration)
            {
                var t = elapsedTime / duration;
                var screenPos = DOVirtual.EasedValue(fromScreenPos, toScreenPos, t, Ease.OutQuart);
                var scale = scaleCurve.Evaluate(t);
                // The world point is mapped into the parent's local space and the Vector2 drops z,
                // so local z becomes 0.
                Vector2 localPos = item.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(camera.ScreenToWorldPoint(screenPos));
                item.transform.localPosition = localPos;
                item.transform.localScale = new Vector3(scale, scale, scale);

                yield return null;
                elapsedTime += Time.deltaTime;
            }

            Vector2 finalLocalPos = item.transform.parent.worldToLocalMatrix.MultiplyPoint3x4(camera.ScreenToWorldPoint(toScreenPos));
            item.transform.localPosition = finalLocalPos;
            // With duration 0.3 and a last key time of 1.5 the scale phase ends at 0.45 seconds; t
            // is still divided by duration, so it runs from 1 to 1.5 here.
            var scaleDuration = duration * scaleCurve.keys[scaleCurve.keys.Length - 1].time;
            while (elapsedTime < scaleDuration)
            {
                var t = elapsedTime / duration;
                var scale = scaleCurve.Evaluate(t);
                item.transform.localScale = new Vector3(scale, scale, scale);

                yield return null;
                elapsedTime += Time.deltaTime;
            }

            item.IsAnimating = false;
            // The item is destroyed only after both phases finish.
            item.Destroy();
        }
    }
}
