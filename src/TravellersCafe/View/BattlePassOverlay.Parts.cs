using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public partial class BattlePassOverlay
    {
        /// <summary>
        /// A blank prefab has no parts: the quest panel and the tier list are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
        }
    }

    public partial class BattlePassQuestView
    {
        /// <summary>
        /// A blank prefab has no parts: the countdown (in its own panel, which the controller shows only while no quest
        /// is) and an anchor for each of the three quests shown are made here.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            GameObject timerPanel = new GameObject("TimerPanel", typeof(RectTransform));
            timerPanel.transform.SetParent(transform, false);
            timerText.transform.SetParent(timerPanel.transform, false);
            anchorQuestViews = new UIAnchor[3];
            for (int i = 0; i < anchorQuestViews.Length; i++)
            {
                anchorQuestViews[i] = new GameObject("AnchorQuestView" + i, typeof(RectTransform)).AddComponent<UIAnchor>();
                anchorQuestViews[i].transform.SetParent(transform, false);
            }
        }
    }

    public partial class QuestCellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here, the panel shown while the quest is done and unclaimed being its
        /// claim button, which claims the quest shown.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            GameObject claimButton = new GameObject("ClaimButton", typeof(RectTransform));
            claimButton.transform.SetParent(transform, false);
            claimButton.AddComponent<Button>().onClick.AddListener(() => OnClaimButtonClick(Quest));
            completedPanels = new[] { claimButton };
        }
    }

    public partial class BattlePassView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the purchase button's own, with its image's animator and
        /// sprite), and the purchase button opens the purchase.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(BlankPrefabParts.Add(this).battlePassPurchaseButton);
            battlePassPurchaseButton.buttonImage.gameObject.AddComponent<Animator>();
            battlePassPurchaseButton.buttonImage.gameObject.AddComponent<SkyAssetSpriteRenderer>();
            battlePassPurchaseButton.onClick.AddListener(OnBattlePassPurchaseButtonClick);
        }
    }

    public partial class BattlePassScroller
    {
        void Awake() => AddBlankParts<DelayLineCellView, BattlePassItemCellView>();
    }

    public partial class BattlePassItemCellView
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (each claim button inside its can-claim panel and the unlock
        /// button inside the in-progress panel, as the prefab holds them, so each shows only while its reward can be claimed
        /// or its tier is in progress), and the unlock and the two claim buttons ask for their tier.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            freeClaimButton.transform.SetParent(freeCanClaimPanel.transform, false);
            premClaimButton.transform.SetParent(premICanClaimPanel.transform, false);
            unlockTierButton.transform.SetParent(inProgressPanel.transform, false);
            unlockTierButton.onClick.AddListener(OnUnlockTierButtonClick);
            freeClaimButton.onClick.AddListener(OnFreeClaimButtonClick);
            premClaimButton.onClick.AddListener(OnPremiumClaimButtonClick);
        }
    }

    public partial class BattlePassPurchaseDialog
    {
        /// <summary>
        /// A blank prefab has no parts: they are made here (the two featured items beside the featured unit), and the two
        /// purchase buttons buy the pass and the elite pass.
        /// </summary>
        void Awake()
        {
            BlankPrefabParts.Add(this);
            featuredItems = new[] { new GameObject("FeaturedItem0").AddComponent<UIChest>(), new GameObject("FeaturedItem1").AddComponent<UIChest>() };
            System.Array.ForEach(featuredItems, item => item.transform.SetParent(transform, false));
            purchaseButton.onClick.AddListener(OnPurchaseButtonClick);
            elitePurchaseButton.onClick.AddListener(OnElitePurchaseButtonClick);
        }
    }
}
