/*
 * Picks crop orders so that crops and quantities not chosen for a while become more likely. Each
 * eligible crop, and each count from 1 to 3, keeps a counter of picks since it was last chosen.
 * Its weight is 1.75 raised to that counter, and a weighted draw from the game's rng picks one.
 * The winner's counter resets to 0 while every other counter rises by 1. GenerateCropOrder is the
 * entry point and must be called first, since it creates the shared lists and counters on first
 * use.
 */
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public class AICropSelector
    {
        //total crop selection tracker
        private Dictionary<string, int> cropCountSinceLastSelected;
        /// <summary>
        /// Counters for the counts 1, 2 and 3, indexed by count minus 1.
        /// </summary>
        private int[] countLastSelected;

        /// <summary>
        /// Scratch lists reused on every call. The weights list is shared by both draws, and each
        /// draw clears it first.
        /// </summary>
        private List<string> eligibleCrops;
        private List<float> weights;
        private void GetEligibleCrops(GardenLogicContext context, List<string> eligibleCropInPlace)
        {
            eligibleCropInPlace.Clear();
            var cropIds = GardenTemplate.GetGardenTemplateById(context.Game.gardenTemplateId).cropFloorDefs;
            for (int i = 0; i < cropIds.Length; ++i)
            {
                // The first crop floor in the template is always eligible; later ones need their
                // floor unlocked.
                if(i == 0 || context.Game.IsFloorUnlocked(cropIds[i].defId))
                    eligibleCropInPlace.Add(cropIds[i].defId);
            }
        }
        public void GenerateCropOrder(GardenLogicContext context, out string cropTemplateId, out int count)
        {
            if (cropCountSinceLastSelected == null)
            {
                this.cropCountSinceLastSelected = new Dictionary<string, int>();
                this.countLastSelected = new int[3];
                this.eligibleCrops = new List<string>();
                this.weights = new List<float>();
            }
            cropTemplateId = GenerateCropOrderType(context);
            count = GenerateCount(context);
        }
        private string GenerateCropOrderType(GardenLogicContext context)
        {
            eligibleCrops.Clear();
            weights.Clear();

            GetEligibleCrops(context, eligibleCrops);
            
            float totalWeights = 0;
            for (int i = 0; i < eligibleCrops.Count; ++i)
            {
                string currentCrop = eligibleCrops[i];
                int count = 0;
                if(cropCountSinceLastSelected.ContainsKey(currentCrop))
                {
                    count = cropCountSinceLastSelected[currentCrop];
                }
                // Worked example: counters 0, 1 and 2 give weights 1, 1.75 and 3.0625, a total of
                // 5.8125. A draw of 2.0 drops to 1.0 after the first crop and to -0.75 after the
                // second, so the second crop is picked.
                float weight = Mathf.Pow(1.75f, count);
                totalWeights += weight;
                weights.Add(weight);
            }

            //using the sum == 0 just in case of those weird scenarios where if global rng is in 
            //  a certain state == no selection will ever be generated
            float seed = context.Game.rng.Range(0, totalWeights);
            string selected = null;
            for (int i = 0; i < eligibleCrops.Count; ++i)
            {
                string currentCrop = eligibleCrops[i];
                float weight = weights[i];
                seed -= weight;
                // The first crop whose weight brings the running draw to zero or below wins; if
                // none does, selected stays null.
                if(weight > 0 && seed <= 0)
                {
                    selected = currentCrop;
                    break;
                }
            }

            // Crops seen for the first time start at 0. The winner resets and every other eligible
            // crop's counter grows, while crops no longer eligible keep their counters untouched.
            foreach(string crop in eligibleCrops)
            {
                if(!cropCountSinceLastSelected.ContainsKey(crop))
                {
                    cropCountSinceLastSelected.Add(crop, 0);
                }
                if (crop == selected)
                {
                    cropCountSinceLastSelected[crop] = 0;
                }
                else
                {
                    cropCountSinceLastSelected[crop]++;
                }
            }
            return selected;
        }
        private int GenerateCount(GardenLogicContext context)
        {
            weights.Clear();
            float totalWeights = 0;
            for (int i = 0; i < countLastSelected.Length; ++i)
            {
                float weight = Mathf.Pow(1.75f, countLastSelected[i]);
                weights.Add(weight);
                totalWeights += weight;
            }

            //using the sum == 0 just in case of those weird scenarios where if global rng is in 
            //  a certain state == no selection will ever be generated
            float seed = context.Game.rng.Range(0, totalWeights);
            // Starts at 0, which is returned if no slot absorbs the draw. Picks are 1-based, so
            // slot i means a count of i+1.
            int selected = 0;
            // Example: counters all at 0 give weights 1, 1 and 1. A draw of 1.5 falls to -0.5 at
            // slot 1, returning 2 and leaving the counters at 1, 0, 1.
            for (int i = 0; i < countLastSelected.Length; ++i)
            {
                if (weights[i] <= 0) continue;    //avoid marking weird counts as
                seed -= weights[i];
                if (seed <= 0)
                {
                    selected = (i + 1);
                    break;
                }
            }

            for(int i = 0; i < countLastSelected.Length; ++i)
            {
                // With selected at 0 no slot matches, so all three counters grow.
                if(i == selected - 1)
                {
                    countLastSelected[i] = 0;
                }
                else
                {
                    countLastSelected[i]++;
                }
            }

            return selected;
        }
    }
}
