/*
 * Builds a weighted table of breads for one bake quality and rolls a bread id from it. The
 * constructor keeps breads whose hearts lie between a floor and a cap. InitWeights puts weight
 * around a target of half the quality, halving it with distance. It then nudges the split until
 * the expected hearts cross the target and normalizes. Roll walks the weights, which sum to one,
 * against one uniform draw.
 */
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
	public class BreadDynamicLootTable
	{
		private List<BreadWeightEntry> entries;

		public SkyNum bakeQuality { get; private set; }

		public static string TestRoll(SkyNum aveHearts, RandomUtil.Generator random)
		{
			var instance = new BreadDynamicLootTable(aveHearts);
			return instance.Roll(random);
		}

		public BreadDynamicLootTable(SkyNum bakeQuality)
		{
			this.bakeQuality = bakeQuality;
			
			// Example: quality 100 gives a target of 50 and a minimum of floor(5) = 5. Quality 15
			// gives a target of 7.5 and floor(0.75) = 0, which is raised to 1 below.
			var targetEV = bakeQuality * SkyNumUtil.Percent(50);
			var minEV = (SkyNum) (targetEV * SkyNumUtil.Percent(10)).FloorToInt();

			// Do not bypass min value. It means the more bread unlock the more the minimum bake quality has to be.
			minEV = SkyNumUtil.Max(1, minEV);
			
			var maxEV = bakeQuality;
			// Optimization: we find the max value in the breadList which just less than the hard cap
			// By doing this, it will reduce a lot the bake table needed when a client ask a random value
			var breadList = BreadData.GetAllBreadSortedByHearts();
			// The first and last list entries are read as the lowest and highest hearts, so the
			// list has to be non-empty and sorted ascending.
			maxEV = SkyNumUtil.Min(maxEV, breadList[breadList.Count - 1].numHearts);
			// Quality below the fewest hearts any bread has still keeps that bread.
			maxEV = SkyNumUtil.Max(maxEV, breadList[0].numHearts);

			entries = new List<BreadWeightEntry>();
			for (int index = 0; index < breadList.Count; index++)
			{
				// Only breads with minEV <= hearts <= maxEV get an entry. Entries keep list order
				// and zero weight until InitWeights runs.
				if (minEV <= breadList[index].numHearts && breadList[index].numHearts <= maxEV)
				{
					entries.Add(new BreadWeightEntry
					{
						breadId = breadList[index].templateId,
						weight = SkyNum.Zero
					});
				}
			}
			
			InitWeights(targetEV, entries);
			SkyDebug.Log("[BreadDynamicLootTable] Max BakeQuality: " + bakeQuality);
			SkyDebug.Log("[BreadDynamicLootTable] Target EV: " + targetEV);
			foreach (var entry in entries)
			{
				SkyDebug.Log(string.Format("Bread Hearts: {0} Weight: {1}", BreadData.GetBreadById(entry.breadId).numHearts, entry.weight));
			}
		}

		public string Roll(RandomUtil.Generator random)
		{
			// The draw lands on the entry whose cumulative weight first reaches it. Zero-weight
			// entries are passed over.
			var value = random.Range(SkyNum.Zero, SkyNum.One);

			for (int i = 0; i < entries.Count; i++)
			{
				if (entries[i].weight <= SkyNum.Zero) continue;
				value -= entries[i].weight;
				if (value <= SkyNum.Zero)
				{
					return entries[i].breadId;
				}
			}
			
			// Should not happen
			return entries[0].breadId;
		}

		// When optimizing, we have to reached the number close to this average value.
		// Average value is the bread hearts which just greater than maximum potential bake.
		// <- 33.3% -> | <- 0 -> | <- 33.3% -> | <- 0 -> |.... <- 50.0% -> | <- 33.3% -> | <- 0 ->
		//      33.3% / 2        <---------->            <---------->            <---------->
		//         16.6%            33.3% / 3               33.3% / 4               50.0% / 2
		private void InitWeights(SkyNum aveHearts, List<BreadWeightEntry> myEntries)
		{
			int matchingIndex;
			int greaterThanIndex;
			GetIndex(aveHearts, myEntries, out matchingIndex, out greaterThanIndex);
			// With no entry above the target, greaterThanIndex becomes Count. The whole lower 50%
			// then goes leftward, and the upward call returns at once.
			if (greaterThanIndex < 0) greaterThanIndex = myEntries.Count;
			
			if (matchingIndex >= 0)
			{
				// An exact match keeps 34% and sends 33% each way. A side with no entries leaves
				// its share unassigned, and Normalize rescales what was given.
				myEntries[matchingIndex].weight = SkyNumUtil.Percent(34);
				InitWeightsRecursive(SkyNumUtil.Percent(33), matchingIndex - 1, false, myEntries);
				InitWeightsRecursive(SkyNumUtil.Percent(33), matchingIndex + 1, true, myEntries);
			}
			else
			{
				// Example with five entries and greaterThanIndex 2: index 1 gets 25% and edge
				// index 0 gets 25%, while index 2 gets 25%, index 3 gets 12.5% and edge index 4
				// gets 12.5%.
				InitWeightsRecursive(SkyNumUtil.Percent(50), greaterThanIndex - 1, false, myEntries);
				InitWeightsRecursive(SkyNumUtil.Percent(50), greaterThanIndex, true, myEntries);
			}

			var lastEV = GetExpectedValue(myEntries);
			if (lastEV != aveHearts && greaterThanIndex < myEntries.Count && BreadData.GetBreadById(myEntries[0].breadId).numHearts < aveHearts)
			{
				while (true)
				{
					var newEV = GetExpectedValue(myEntries);
					// lastEV is fixed before the loop. The first pass therefore always balances,
					// and the loop stops at the first 5% step that moves the expected value across
					// the target.
					if (lastEV < aveHearts && newEV >= aveHearts || lastEV >= aveHearts && newEV < aveHearts)
					{
						break;
					}

					BalanceEntries(greaterThanIndex, aveHearts, SkyNumUtil.Percent(5), myEntries);
				}
					
				// Reiterate with precision now
				BalanceEntries(greaterThanIndex, aveHearts, (SkyNum) 25 / (SkyNum) 1000, myEntries);
			}
		
			Normalize(myEntries);
		}

		private void Normalize(List<BreadWeightEntry> myEntries)
		{
			var total = SkyNum.Zero;
			foreach (var e in myEntries)
			{
				total += e.weight;
			}
			
			foreach (var e in myEntries)
			{
				e.weight = e.weight / total;
			}
		}

		private void BalanceEntries(int greaterThanIndex, SkyNum aveHearts, SkyNum deltaMul, List<BreadWeightEntry> myEntries)
		{
			// Boosting the side opposite the error and then renormalizing pulls the expected value
			// toward the target. A matching entry sits below greaterThanIndex, so it is boosted
			// with the lower side.
			if (GetExpectedValue(myEntries) > aveHearts)
			{
				for (int i = 0; i < greaterThanIndex; i++)
				{
					myEntries[i].weight *= SkyNum.One + deltaMul;	
				}
			}
			else
			{
				for (int i = greaterThanIndex; i < myEntries.Count; i++)
				{
					myEntries[i].weight *= SkyNum.One + deltaMul;
				}
			}
			
			Normalize(myEntries);
		}

		private SkyNum GetExpectedValue(List<BreadWeightEntry> myEntries)
		{
			var EV = SkyNum.Zero;
			foreach (var weightEntry in myEntries)
			{
				EV += weightEntry.GetEV();
			}

			return EV;
		}

		/// <summary>
		/// matchingIndex ends as the last equal entry before the first greater one, where the scan
		/// stops. Both indices stay -1 when nothing is found.
		/// </summary>
		private void GetIndex(SkyNum aveHearts, List<BreadWeightEntry> myEntries, out int matchingIndex, out int greaterThanIndex)
		{
			matchingIndex = -1;
			greaterThanIndex = -1;
			
			for (int i = 0; i < myEntries.Count; i++)
			{
				var breadData = BreadData.GetBreadById(myEntries[i].breadId);
				if (breadData.numHearts == aveHearts)
				{
					matchingIndex = i;
				}
				if (breadData.numHearts > aveHearts)
				{
					greaterThanIndex = i;
					break;
				}
			}
		}
		
		/// <summary>
		/// An interior entry keeps half of what reaches it and passes the rest on. The first edge
		/// entry reached takes all that remains, so each chain spends its whole share.
		/// </summary>
		private void InitWeightsRecursive(SkyNum weightLeft, int curIndex, bool isAsc, List<BreadWeightEntry> myEntries)
		{
			if (curIndex < 0 || curIndex >= myEntries.Count) return;
			if (curIndex == 0 || curIndex == myEntries.Count - 1)
			{
				myEntries[curIndex].weight = weightLeft;
				return;
			}
			
			myEntries[curIndex].weight = weightLeft * SkyNumUtil.Percent(50);
			weightLeft -= myEntries[curIndex].weight;

			var next = isAsc ? curIndex + 1 : curIndex - 1;
			InitWeightsRecursive(weightLeft, next, isAsc, myEntries);
		}
	}
	
	public class BreadWeightEntry
	{
		public string breadId;
		public SkyNum weight;

		public SkyNum GetEV()
		{
			return (SkyNum)BreadData.GetBreadById(breadId).numHearts * weight;
		}
	}
}
