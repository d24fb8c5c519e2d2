/*
 * Gives the price multiplier for a garden level, choosing by a config check between 1.08 raised to
 * the level and a piecewise curve.
 */
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using System;

namespace Miraren.AdorableGarden.Model
{
    public static class DifficultyCostCurve
    {
        private const double CONTROL_RATE = 1.08;

        public static IdleNum GetMul(int gardenLvl)
        {
            if (ConfigUtilExt.IsOctober2026_OutfitMult())
                return GetOutfitGroupMult(gardenLvl);
            return GetControlGroupMult(gardenLvl);
        }

        private static IdleNum GetControlGroupMult(int gardenLvl)
        {
            return IdleNumUtil.Pow(new IdleNum(CONTROL_RATE), gardenLvl);
        }

        private static readonly int[] PIECE_ENDS = { 30, 100, int.MaxValue };
        private static readonly double[] PIECE_RATES = { 1.12, 1.06, 1.035 };

        /// <summary>
        /// Multiplies rate^count for each level range in turn: level 40 gives 1.12^30 for levels 1
        /// to 30 times 1.06^10 for 31 to 40, and the third range yields a negative count that ends
        /// the loop.
        /// </summary>
        public static IdleNum GetOutfitGroupMult(int gardenLvl)
        {
            if (gardenLvl <= 0) return IdleNum.one;

            IdleNum result = IdleNum.one;
            int start = 0;
            for (int i = 0; i < PIECE_ENDS.Length; i++) {
                int end = PIECE_ENDS[i];
                int count = Math.Min(gardenLvl, end) - start;
                if (count <= 0) break;
                result *= IdleNumUtil.Pow(new IdleNum(PIECE_RATES[i]), count);
                start = end;
            }
            return result;
        }
    }
}
