using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One item of an event store: the item, its name and cost, locked/unlocked panels; a click selects its
    /// offer (onItemSelected).
    /// </summary>
    public class LiveEventStaticStoreItemCellView : MonoBehaviour
    {
        public UIAnchor anchorItem;
        public TMP_Text nameText;
        public UIChest uiCost;
        public GameObject unlockedPanel;
        public GameObject lockedPanel;
        public CanvasGroup lockedCanvasGroup;
        public GameObject[] canUnlockPanels;
        public UIButton button;

        public Action<string> onItemSelected;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public SkySpecialOffer Offer { get; private set; }

        /// <summary>
        /// A blank prefab has no button: it is made here, on the cell, and its tap selects the offer.
        /// </summary>
        void Awake()
        {
            button ??= gameObject.AddComponent<Button>().gameObject.AddComponent<UIButton>();
            button.onClick.AddListener(OnButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, SkySpecialOffer offer, UIObjectPool itemChestPool)
        {
            Game = game;
            GameView = gameView;
            Offer = offer;
            OnInitialize(offer, itemChestPool);
        }

        public void OnButtonClick() => onItemSelected?.Invoke(Offer?.id);

        public void OnInitialize(SkySpecialOffer offer, UIObjectPool itemChestPool) => LiveEventStaticStoreItemCellViewController.OnInitialize(Game, GameView, this, offer, itemChestPool);
    }
}
