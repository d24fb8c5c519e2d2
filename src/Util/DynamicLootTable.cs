/*
 * Fits roll weights over a list of values so that their weighted average approaches a target
 * expected value, then draws entries by those weights. The constructor pairs ids with values and
 * calls InitWeights. InitWeights finds where the target sits among the values and places most
 * weight near it, with halving tails toward each end. It then shifts weight between the two sides
 * with BalanceEntries until the expected value crosses the target, and normalizes the weights to
 * sum to one. Roll walks those weights against one uniform draw, and the split found by GetIndex
 * is only meaningful when values are in ascending order.
 */
using System.Collections.Generic;
using FixMath.NET;
using RandomUtil;
using Miraren.Numeric;

namespace Miraren.Util
{
    public class DynamicLootTable
    {
        private List<DynamicLootTableEntry> entries;
        /// <summary>
        /// The target expected value that the weights are fitted to.
        /// </summary>
        public SkyNum ev { get; private set; }

        /// <summary>
        /// ids may be null, which gives every entry a null id; otherwise ids must be at least as
        /// long as values. Entries keep the given order.
        /// </summary>
        public DynamicLootTable(SkyNum ev, string[] ids, SkyNum[] values)
        {
            this.ev = ev;
            this.entries = new List<DynamicLootTableEntry>();
            for (int i = 0; i < values.Length; i++)
            {
                this.entries.Add(new DynamicLootTableEntry
                {
                    id = ids == null ? null : ids[i],
                    value = values[i],
                    weight = Fix64.Zero
                });
            }
            InitWeights(ev, entries);
        }

        public DynamicLootTableEntry Roll(Generator random)
        {
            // Subtracts each positive weight in order until the draw reaches zero or below.
            // Example: weights 0.25, 0.5 and 0.25 with a draw of 0.6 leave 0.35 after the first
            // entry and -0.15 after the second, so the second entry is picked. Zero-weight entries
            // are never picked here.
            Fix64 rng = (Fix64)(double)random.Range(SkyNum.Zero, SkyNum.One);
            for (int i = 0; i < entries.Count; i++)
            {
                if (entries[i].weight <= Fix64.Zero)
                    continue;
                rng -= entries[i].weight;
                if (rng <= Fix64.Zero)
                {
                    return entries[i];
                }
            }
            // Reached only if a remainder is left after all weights; the first entry is returned
            // even if its weight is zero.
            return entries[0];
        }

        private void InitWeights(SkyNum ev, List<DynamicLootTableEntry> myEntries)
        {
            GetIndex(ev, myEntries, out var matchingIndex, out var greaterThanIndex);
            // With no greater value, the split moves past the end, so every entry counts as the
            // lower side.
            if (greaterThanIndex < 0) greaterThanIndex = myEntries.Count;
            if (matchingIndex >= 0)
            {
                // Example: with five entries and the match at index 2, index 2 gets 34%. Index 1
                // gets 16.5% and index 0, an end, gets the other 16.5%. Indexes 3 and 4 get 16.5%
                // each, for 100% in total.
                myEntries[matchingIndex].weight = Fix64Util.Percent(34);
                InitWeightsRecursive(Fix64Util.Percent(33), matchingIndex - 1, false, myEntries);
                InitWeightsRecursive(Fix64Util.Percent(33), matchingIndex + 1, true, myEntries);
            }
            else
            {
                // With no exact match, the two neighbours of the split point start the halving
                // series, each carrying 50%.
                InitWeightsRecursive(Fix64Util.Percent(50), greaterThanIndex - 1, false, myEntries);
                InitWeightsRecursive(Fix64Util.Percent(50), greaterThanIndex, true, myEntries);
            }
            // make sure EV is correct
            SkyNum curEv = GetExpectedValue(myEntries);
            // curEv is captured once here and stays the starting side for the crossing test in the
            // loop.
            if (curEv != ev && greaterThanIndex < myEntries.Count && myEntries[0].value < ev)
            {
                // This loop nudges weights by 5% per pass until the expected value crosses ev. It
                // only stops once ev lies between the values reachable by shifting weight, so it
                // runs only when ev is above the first value and below the last.
                while (true)
                {
                    SkyNum newEv = GetExpectedValue(myEntries);
                    if ((curEv < ev && newEv >= ev) || (curEv >= ev && newEv < ev))
                    {
                        break;
                    }
                    BalanceEntries(greaterThanIndex, ev, Fix64Util.Percent(5), myEntries);
                }

                // After the crossing, one more pass at 2.5% runs in the direction set by the new
                // side, pulling the result back toward ev.
                BalanceEntries(greaterThanIndex, ev, (Fix64)25 / (Fix64)1000, myEntries);
            }
            // The initial weights may not sum to one, for example when one side has no entries, so
            // this rescales them on every path.
            Normalize(myEntries);

        }

        /// <summary>
        /// Divides each weight by the sum of all weights, so they total one.
        /// </summary>
        private void Normalize(List<DynamicLootTableEntry> myEntries)
        {
            Fix64 totalWeight = Fix64.Zero;
            foreach (DynamicLootTableEntry entry in myEntries)
            {
                totalWeight += entry.weight;
            }
            foreach (DynamicLootTableEntry entry in myEntries)
            {
                entry.weight /= totalWeight;
            }
        }

        /// <summary>
        /// Raises every weight on one side of the split by deltaMul and renormalizes, which moves
        /// the expected value toward aveHearts. The lower entries grow when the value is above the
        /// target, the upper entries otherwise. Example: with deltaMul of 5%, a weight of 0.4
        /// becomes 0.42 before rescaling.
        /// </summary>
        private void BalanceEntries(int greaterThanIndex, SkyNum aveHearts, Fix64 deltaMul, List<DynamicLootTableEntry> myEntries)
        {
            bool greaterThan = GetExpectedValue(myEntries) > aveHearts;
            if (greaterThan)
            {
                for (int i = 0; i < greaterThanIndex; i++)
                {
                    myEntries[i].weight *= (Fix64.One + deltaMul);
                }
            }
            else
            {
                for (int i = greaterThanIndex; i < myEntries.Count; i++)
                {
                    myEntries[i].weight *= (Fix64.One + deltaMul);
                }
            }
            Normalize(myEntries);
        }

        /// <summary>
        /// Sum of value times weight; this equals the weighted mean only once the weights are
        /// normalized.
        /// </summary>
        private SkyNum GetExpectedValue(List<DynamicLootTableEntry> myEntries)
        {
            SkyNum ev = SkyNum.Zero;
            foreach (DynamicLootTableEntry entry in myEntries)
            {
                ev += entry.GetEV();
            }
            return ev;
        }

        /// <summary>
        /// greaterThanIndex is the first entry whose value exceeds ev, or -1 if none does.
        /// matchingIndex is the last entry equal to ev before that point, or -1 if none.
        /// </summary>
        private void GetIndex(SkyNum ev, List<DynamicLootTableEntry> myEntries, out int matchingIndex, out int greaterThanIndex)
        {
            matchingIndex = -1;
            greaterThanIndex = -1;
            for (int i = 0; i < myEntries.Count; i++)
            {
                if (myEntries[i].value == ev)
                {
                    matchingIndex = i;
                }
                if (myEntries[i].value > ev)
                {
                    greaterThanIndex = i;
                    return;
                }
            }
        }

        private void InitWeightsRecursive(Fix64 weightLeft, int curIndex, bool isAsc, List<DynamicLootTableEntry> myEntries)
        {
            // A side with no entries gets no weight; Normalize spreads it over the rest.
            if (curIndex < 0 || curIndex >= myEntries.Count) return;
            // An end entry takes all the weight that is left, so a side's series sums exactly to
            // its starting share.
            if (curIndex == 0 || curIndex == myEntries.Count - 1)
            {
                myEntries[curIndex].weight = weightLeft;
                return;
            }
            // An inner entry keeps half and passes the other half outward, so 50% becomes 25%,
            // 12.5% and so on until an end is reached.
            myEntries[curIndex].weight = weightLeft * Fix64Util.Percent(50);
            weightLeft -= myEntries[curIndex].weight;
            int nextIndex = isAsc ? curIndex + 1 : curIndex - 1;
            InitWeightsRecursive(weightLeft, nextIndex, isAsc, myEntries);
        }


    }

    public class DynamicLootTableEntry
    {
        public string id;
        public SkyNum value;
        public Fix64 weight;
        public SkyNum GetEV()
        {
            return value * (SkyNum)(double)weight;
        }
    }
}
