using TMPro;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.AdorableGarden.View
{
    public partial class OutfitCustomizeView
    {
        /// <summary>
        /// A blank prefab has no parts: the dressing room (a tap on an avatar's slot picks its tab), the tab
        /// widget and the name view are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            for (int i = 0; i < dressingRoom.avatarOutfitViews.Length; i++)
            {
                int avatarIndex = i;
                AvatarOutfitSlotView slotView = dressingRoom.avatarOutfitViews[i];
                slotView.gameObject.AddComponent<Button>().onClick.AddListener(() => OnAvatarOutfitSlotClick(avatarIndex, slotView.outfitSlot));
            }
        }
    }

    public partial class OutfitDressingRoomView
    {
        /// <summary>
        /// A blank prefab has no parts: each avatar's hat slot view (its panels and outfit info blank children)
        /// and the avatars' render anchor are made here.
        /// </summary>
        void Awake()
        {
            if (avatarOutfitViews == null || avatarOutfitViews.Length == 0)
            {
                avatarOutfitViews = new[] { GardenView.Part<AvatarOutfitSlotView>(transform, "AvatarOutfitView0"), GardenView.Part<AvatarOutfitSlotView>(transform, "AvatarOutfitView1") };
                foreach (AvatarOutfitSlotView slotView in avatarOutfitViews)
                {
                    slotView.outfitSlot = GearSlot.Hat;
                    BlankPrefabParts.Add(slotView);
                }
            }
            anchorAvatarRender = anchorAvatarRender != null ? anchorAvatarRender : GardenView.Part<UIAnchor>(transform, "AnchorAvatarRender");
        }
    }

    public partial class OutfitTabWidget
    {
        /// <summary>
        /// A blank prefab has no parts: one page a slot after the body (each an outfit grid of an inactive
        /// cell, the pet cell on the pet page), each with its alert anchor and lock panel, and the tab bar (a
        /// toggle a tab, whose tap shows its page while it takes taps) are made here.
        /// </summary>
        void Awake()
        {
            if (tabWidget != null)
            {
                return;
            }
            tabWidget = GardenView.Part<UITabWidget>(transform, "TabWidget");
            tabWidget.tabBar = GardenView.Part<UITabBar>(tabWidget.transform, "TabBar");
            int tabCount = (int)GearSlot.Pet;
            anchorAlerts = new UIAnchor[tabCount];
            lockPanels = new GameObject[tabCount];
            for (int i = 0; i < tabCount; i++)
            {
                int tabIndex = i;
                GearSlot slot = (GearSlot)(tabIndex + 1);
                OutfitSlotWidget page = GardenView.Part<OutfitSlotWidget>(tabWidget.transform, slot + "Tab");
                page.scroller = GardenView.Part<OutfitScroller>(page.transform, "OutfitScroller");
                page.scroller.enhancedGrid = GardenView.Part<EnhancedGrid>(page.scroller.transform, "EnhancedGrid");
                page.scroller.outfitCellPrefab = slot == GearSlot.Pet ? UIHouseDecorFilterView.CellPrefab<OutfitPetCell>(page.scroller.transform, "PetCellPrefab") : UIHouseDecorFilterView.CellPrefab<OutfitCell>(page.scroller.transform, "OutfitCellPrefab");
                page.gameObject.SetActive(false);
                tabWidget.tabWidgets.Add(page);
                UIToggle toggle = GardenView.Part<UIToggle>(tabWidget.tabBar.transform, slot + "Toggle");
                toggle.gameObject.AddComponent<Button>().onClick.AddListener(() =>
                {
                    if (toggle.interactable)
                    {
                        tabWidget.SetTabDisplay(tabIndex, true);
                    }
                });
                tabWidget.tabBar.tabToggles.Add(toggle);
                anchorAlerts[i] = GardenView.Part<UIAnchor>(toggle.transform, "AnchorAlert");
                lockPanels[i] = GardenView.Part<Transform>(toggle.transform, "LockPanel").gameObject;
            }
        }
    }

    public partial class OutfitCellBase
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the cell's button reporting its template.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public partial class OutfitInfoView
    {
        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the outfit info with the icon, level and perks
        /// its level-up plays on (the perks' texts copying a blank text), and the upgrade, equip, remove and
        /// close buttons running their clicks, the equip and remove buttons in the buttons panel that a locked outfit hides.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            foreach (UIButton button in new[] { equipYouButton, equipPartnerButton, removeOutfitButton })
                button.transform.SetParent(buttonsPanel.transform, false);
            GardenView.Part<UIOutfitInfoIcon>(outfitInfo.transform, "Icon");
            BlankPrefabParts.Add(GardenView.Part<UIOutfitInfoLevel>(outfitInfo.transform, "Level"));
            UIOutfitInfoPerks perks = BlankPrefabParts.Add(GardenView.Part<UIOutfitInfoPerks>(outfitInfo.transform, "Perks"));
            perks.secondaryPerkTextPool.prefab = UIHouseDecorFilterView.CellPrefab<TextMeshProUGUI>(perks.transform, "SecondaryPerkText").gameObject;
            BlankPrefabParts.Add(upgradeButton).onClick.AddListener(OnUpgradeButtonClick);
            equipYouButton.onClick.AddListener(OnEquipYouButtonClick);
            equipPartnerButton.onClick.AddListener(OnEquipPartnerButtonClick);
            removeOutfitButton.onClick.AddListener(OnRemoveOutfitButtonClick);
            GardenView.Part<Button>(transform, "CloseButton").onClick.AddListener(OnCloseButtonClick);
        }
    }
}
