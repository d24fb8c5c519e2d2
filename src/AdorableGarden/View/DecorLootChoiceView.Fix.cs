using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class DecorLootChoiceView
    {
        /// <summary>
        /// Which of the select view's choices this view shows.
        /// </summary>
        public int ChoiceIndex { get; set; }

        /// <summary>
        /// The decor slot select view's entry: shows one of its choices.
        /// </summary>
        public void Initialize(YardGame game, YardGameView gameView, LootChoice lootChoice, int choiceIndex)
        {
            LootChoice = lootChoice;
            ChoiceIndex = choiceIndex;
            Initialize(game, gameView);
        }
    }
}
