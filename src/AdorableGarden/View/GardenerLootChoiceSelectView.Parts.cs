using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenerLootChoiceSelectView
    {
        /// <summary>
        /// A blank prefab has no parts: the two choice views (the free gardener and the paid one) and the reroll
        /// button running its click; its close button is hidden: the choice ends by a pick (a close alone ends the
        /// choose-gardener guide, which opens the choice again), and while its close is hidden it
        /// refuses a close asked otherwise (a tap on the dimmed background).
        /// </summary>
        void Awake()
        {
            JoinCloseButton();
            CloseButton.gameObject.SetActive(false);
            lootChoiceViews ??= new[] { GardenView.Part<LootChoiceView>(transform, "LootChoiceView0"), GardenView.Part<LootChoiceView>(transform, "LootChoiceView1") };
            rerollButton = rerollButton != null ? rerollButton : GardenView.Part<UICostButton>(transform, "RerollButton");
            rerollButton.button.onClick.AddListener(OnRerollButtonClick);
        }
    }

    public partial class LootChoiceView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the free panel's button taking the free pick.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this).freeButtonPanel.AddComponent<Button>().onClick.AddListener(OnFreeButtonClick);
        }
    }
}
