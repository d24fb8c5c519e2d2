using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenerLootChoiceSelectView
    {
        /// <summary>
        /// A blank prefab has no parts: the two choice views (the free gardener and the paid one) and the reroll
        /// button running its click.
        /// </summary>
        void Awake()
        {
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
