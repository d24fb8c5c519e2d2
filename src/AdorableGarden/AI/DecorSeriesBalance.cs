using Miraren.AdorableGarden.Loot;
using Miraren.SkyStore;
using System;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Static slot table for the decor series window. The reward variant comes from the
    /// series index encoded in windowId; the paid step completed by the series comes from the saved
    /// item count.
    /// </summary>
    public static class DecorSeriesBalance
    {
        /// <summary>
        /// Store entry for a step; Free has no purchase.
        /// </summary>
        private enum Product
        {
            Free,
            Endless2,
            Endless4,
            Endless8
        }

        /// <summary>
        /// One reward variant. The chest is built only on request, so an unsupported type throws at
        /// claim time, not when the table loads.
        /// </summary>
        private sealed class Reward
        {
            private readonly SpecType type_;
            private readonly int amount_;
            private readonly string lootboxId_;

            public Reward(SpecType type, int amount) : this(type, amount, null)
            {
            }

            public Reward(SpecType type, int amount, string lootboxId)
            {
                type_ = type;
                amount_ = amount;
                lootboxId_ = lootboxId;
            }

            public LootChest CreateChest()
            {
                switch (type_)
                {
                    case SpecType.Gems:
                        return LootChest.ChestGems(amount_);

                    case SpecType.Honey:
                        return LootChest.ChestHoney(amount_);

                    case SpecType.SkipAdTix:
                        return LootChest.ChestSkipAdTix(amount_);

                    case SpecType.Lootbox:
                        return LootChest.ChestLootbox(lootboxId_, amount_);

                    default:
                        throw new InvalidOperationException(
                            "[DecorSeriesBalance] unsupported reward type " + type_);
                }
            }
        }

        /// <summary>
        /// One row of the series: decorCount items priced as one product, with one reward per
        /// variant.
        /// </summary>
        private sealed class Step
        {
            public readonly int decorCount;
            public readonly Product product;
            public readonly Reward[] rewards;

            public Step(int decorCount, Product product, params Reward[] rewards)
            {
                this.decorCount = decorCount;
                this.product = product;
                this.rewards = rewards;
            }
        }

        /// <summary>
        /// Window ids are this prefix followed by a signed integer series index.
        /// </summary>
        private const string WINDOW_ID_PREFIX = "dds-";

        // Ordered Free (0) -> Endless8 (3); one reward per variant. No state.
        private static readonly Step[] steps_ = new[]
        {
            new Step(0, Product.Free,
                new Reward(SpecType.Gems, 2),
                new Reward(SpecType.SkipAdTix, 1),
                new Reward(SpecType.Honey, 10)),
            new Step(1, Product.Endless2,
                new Reward(SpecType.SkipAdTix, 5),
                new Reward(SpecType.Gems, 50),
                new Reward(SpecType.Honey, 60)),
            new Step(2, Product.Endless4,
                new Reward(SpecType.Gems, 80),
                new Reward(SpecType.Lootbox, 2, "SmallOutfitLootboxTemplate"),
                new Reward(SpecType.SkipAdTix, 8)),
            new Step(4, Product.Endless8,
                new Reward(SpecType.Lootbox, 1, "BigOutfitLootboxTemplate"),
                new Reward(SpecType.SkipAdTix, 15),
                new Reward(SpecType.Gems, 200))
        };

        // First item index of each step within the series: the running sum of the decor counts.
        private static readonly int[] stepStartIndices_;

        /// <summary>
        /// Validates the steps and computes the item layout.
        /// </summary>
        static DecorSeriesBalance()
        {
            // Static field initializers run before this body, so steps_ is already filled. For the
            // table above: start indices 0, 0, 1, 3; ItemCount 7; PriceBucketCount 3.
            stepStartIndices_ = new int[StepCount];
            int itemCount = 0;
            int bucketCount = 0;
            for (int i = 0; i < StepCount; i++)
            {
                Step step = steps_[i];
                // Every step must have as many rewards as step 0. A throw here escapes the type
                // initializer and makes the whole class unusable.
                if (step.decorCount < 0 || VariantCount == 0
                    || step.rewards.Length != VariantCount)
                {
                    throw new InvalidOperationException(
                        "[DecorSeriesBalance] invalid decor count or reward variants at step " + i);
                }
                stepStartIndices_[i] = itemCount;
                itemCount += step.decorCount;
                // Steps with no items, such as Free, don't count as a price bucket.
                if (0 < step.decorCount)
                {
                    bucketCount++;
                }
            }
            ItemCount = itemCount;
            // Kept at least 1 so BasePicksPerBucket and ExtraPickCount never divide by zero.
            PriceBucketCount = Math.Max(1, bucketCount);
        }

        public static int StepCount
        {
            get { return steps_.Length; }
        }

        public static int VariantCount
        {
            get { return steps_[0].rewards.Length; }
        }

        // Total decor items in the series.
        public static int ItemCount { get; private set; }

        public static int PriceBucketCount { get; private set; }

        /// <summary>
        /// Example: 7 items over 3 buckets gives 2 each.
        /// </summary>
        public static int BasePicksPerBucket
        {
            get { return ItemCount / PriceBucketCount; }
        }

        /// <summary>
        /// Example: 7 % 3 leaves 1 extra pick.
        /// </summary>
        public static int ExtraPickCount
        {
            get { return ItemCount % PriceBucketCount; }
        }

        /// <summary>
        /// Reward variant from the series position trailing windowId. A malformed id degrades to 0.
        /// </summary>
        public static int GetVariantIndex(string windowId)
        {
            long series;
            if (string.IsNullOrEmpty(windowId)
                || !windowId.StartsWith(WINDOW_ID_PREFIX)
                || !long.TryParse(
                       windowId.Substring(WINDOW_ID_PREFIX.Length), out series))
            {
                SkyDebug.LogError(
                    "[DecorSeriesBalance].GetVariantIndex bad window id " + windowId);
                return 0;
            }
            // The double modulo keeps negative series in range. With 3 variants: dds-7 gives 1,
            // dds--4 gives 2.
            return (int)(((series % VariantCount) + VariantCount) % VariantCount);
        }

        /// <summary>True iff step is a valid step index.</summary>
        public static bool IsValidStep(int step)
        {
            return 0 <= step && step < StepCount;
        }

        public static int GetStepDecorCount(int step)
        {
            return IsValidStep(step) ? steps_[step].decorCount : 0;
        }

        /// <summary>
        /// First item index of <paramref name="step"/> inside the series placed at the end of
        /// <paramref name="storedItemCount"/> items, or -1 if the step is invalid or storedItemCount
        /// can't hold the series.
        /// </summary>
        public static int GetStepStartIndex(int step, int storedItemCount)
        {
            // The series fills the last ItemCount slots. Example: with 10 stored items the series
            // starts at 3, and step 3 starts at 3 + 3 = 6.
            if (!IsValidStep(step) || ItemCount > storedItemCount) return -1;
            return storedItemCount - ItemCount + stepStartIndices_[step];
        }

        /// <summary>
        /// Reports the paid step placed at an absolute grid index, or -1 outside the series.
        /// </summary>
        public static int GetStepIndexOfPosition(int position, int storedItemCount)
        {
            if (storedItemCount < ItemCount || position < 0 || storedItemCount <= position) return -1;
            int suffixStart = storedItemCount - ItemCount;
            if (position < suffixStart) return -1;
            position -= suffixStart;
            for (int i = 0; i < StepCount; i++)
            {
                // Steps are checked in order against their end index; the Free step has no items
                // and never matches. Example: 10 stored, position 8, offset 5 gives step 3.
                if (position < stepStartIndices_[i] + steps_[i].decorCount) return i;
            }
            return -1;
        }

        /// <summary>
        /// The store entry that completes paid step <paramref name="step"/>; null for the Free step.
        /// Always non-null for a non-Free step: missing store config throws.
        /// </summary>
        public static IapProduct GetStepProduct(int step, SkyStoreTemplate storeTemplate)
        {
            // An invalid step throws here, unlike GetStepReward, which returns null.
            if (!IsValidStep(step))
            {
                throw new ArgumentOutOfRangeException("step");
            }
            IapProduct product;
            switch (steps_[step].product)
            {
                case Product.Free:
                    return null;

                case Product.Endless2:
                    product = storeTemplate.endless2;
                    break;

                case Product.Endless4:
                    product = storeTemplate.endless4;
                    break;

                case Product.Endless8:
                    product = storeTemplate.endless8;
                    break;

                default:
                    throw new InvalidOperationException(
                        "[DecorSeriesBalance] unknown product at step " + step);
            }
            if (product == null)
            {
                // Prefab misconfiguration: a non-Free series never prices as free.
                throw new InvalidOperationException(
                    "[DecorSeriesBalance] missing paid product at step " + step);
            }
            return product;
        }

        /// <summary>
        /// The step's reward, freshly built per call. An invalid step gives null; an invalid variant
        /// degrades to the first variant.
        /// </summary>
        public static LootChest GetStepReward(int variant, int step)
        {
            if (!IsValidStep(step))
            {
                return null;
            }
            if (variant < 0 || VariantCount <= variant)
            {
                variant = 0;
            }
            return steps_[step].rewards[variant].CreateChest();
        }

        /// <summary>The step-0 reward.</summary>
        public static LootChest GetFreeReward(int variant)
        {
            return GetStepReward(variant, 0);
        }

        /// <summary>The step-N bonus chest — null at step 0 or when unavailable.</summary>
        public static LootChest GetBonusReward(int variant, int step)
        {
            // Step 0 is the free reward served by GetFreeReward, so it never counts as a bonus.
            return step > 0 ? GetStepReward(variant, step) : null;
        }
    }
}
