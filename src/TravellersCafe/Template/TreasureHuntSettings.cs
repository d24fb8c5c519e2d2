using Miraren.Numeric;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The treasure hunt's fixed settings: the base weight of each loot type a dig spot can hold.
    /// </summary>
    public partial class TreasureHuntSettings
    {
        public class DigBaseWeight
        {
            public SpecType specType;
            public SkyNum weight;

            public DigBaseWeight(SpecType specType, SkyNum weight)
            {
                this.specType = specType;
                this.weight = weight;
            }
        }

        static TreasureHuntSettings settings = new TreasureHuntSettings();

        /// <summary>
        /// Digs a map allows before its other spots are revealed.
        /// </summary>
        public int maxDigCountPerMap = 3;

        public DigBaseWeight[] digBaseWeights =
        {
            new DigBaseWeight(SpecType.Coin, 1),
            new DigBaseWeight(SpecType.Gem, 1),
            new DigBaseWeight(SpecType.IngredientFlour, 1),
            new DigBaseWeight(SpecType.ItemSkin, 1),
        };

        public static TreasureHuntSettings GetSettings()
        {
            return settings;
        }

        /// <summary>
        /// Zero for a type with no base weight.
        /// </summary>
        public SkyNum GetDigBaseWeight(SpecType specType)
        {
            foreach (DigBaseWeight baseWeight in digBaseWeights)
            {
                if (baseWeight.specType == specType)
                {
                    return baseWeight.weight;
                }
            }
            return SkyNum.Zero;
        }
    }
}
