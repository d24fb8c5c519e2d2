using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine.UI;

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
            takeButton.gameObject.SetActive(true);
            Initialize(game, gameView);
        }

        /// <summary>
        /// The button its prefab holds to take this choice.
        /// </summary>
        public Button takeButton;

        /// <summary>
        /// A blank prefab has no parts: the take button (its click picks this choice) is made here,
        /// shown once the view shows a choice.
        /// </summary>
        void Awake()
        {
            if (takeButton == null)
            {
                takeButton = GardenView.Part<Button>(transform, "TakeButton");
                takeButton.onClick.AddListener(OnTakeButtonClick);
                takeButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// As a loot choice's cost button: the pick (choice index, cost index, or -1 for a free choice) is
        /// raised only when the player can pay its first cost; otherwise the store may open.
        /// </summary>
        public void OnTakeButtonClick()
        {
            int costIndex = LootChoice.GetCostCount() > 0 ? 0 : -1;
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, costIndex < 0 ? null : LootChoice.GetCost(costIndex)))
            {
                onSelected?.Invoke(ChoiceIndex, costIndex);
            }
        }
    }
}
