using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A sanctuary maker's craft menu: the items it makes, the chosen one's info and cost, and the queue slots.
    /// </summary>
    public abstract partial class CraftItemMenuOverlay : UIOverlay
    {
        public UIButton craftButton;
        public SkyAssetSpriteRenderer craftButtonBg;
        public SkyAssetSprite craftButtonSprite;
        public TMP_Text decorSlotNameText;
        public BarnItemInfo itemInfo;
        public Animator itemInfoAnim;
        public SkyAssetSprite queueButtonSprite;
        public BarnItemMenuScroller scroller;
        public CraftItemSlotView[] slotViews;
        public UIObjectPool unlockReqPool;

        public string DecorSlotId { get; set; }
        public string SelectedItemId { get; set; }

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        public void OnInitialize(CoreGame game, CoreGameView gameView, string decorSlotId, string selectedItemId, bool isAnimated)
        {
            Game = game;
            GameView = gameView;
            DecorSlotId = decorSlotId;
            CraftItemMenuOverlayController.OnInitialize(game, gameView, this, decorSlotId, selectedItemId, isAnimated);
        }

        /// <summary>
        /// Opens the menu on a maker's slot, on the item last chosen there.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, string decorSlotId)
        {
            OnInitialize(game, gameView, decorSlotId, null, true);
            game.ModelEventDecorSlotStateChanged -= OnModelEventDecorSlotStateChanged;
            game.ModelEventDecorSlotStateChanged += OnModelEventDecorSlotStateChanged;
        }

        /// <summary>
        /// A closed menu no longer follows its slot's state.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            if (Game != null)
            {
                Game.ModelEventDecorSlotStateChanged -= OnModelEventDecorSlotStateChanged;
            }
        }

        /// <summary>
        /// The items this maker crafts.
        /// </summary>
        public abstract List<BarnItemData> GetCraftItems(CoreGame game);

        static readonly Dictionary<string, string> lastSelectedItemIds = new Dictionary<string, string>();

        /// <summary>
        /// The item last chosen on this maker's slot, for the next time the menu opens.
        /// </summary>
        public string GetLastSelectedItemId()
        {
            return DecorSlotId != null && lastSelectedItemIds.TryGetValue(DecorSlotId, out string itemId) ? itemId : null;
        }

        public void SetLastSelectedItemId(string itemId)
        {
            if (DecorSlotId != null)
            {
                lastSelectedItemIds[DecorSlotId] = itemId;
            }
        }

        public void OnBarnItemClicked(string craftItemId, bool isAnimated) => CraftItemMenuOverlayController.OnBarnItemClicked(Game, GameView, this, craftItemId, isAnimated);
        public void OnCraftButtonClick() => CraftItemMenuOverlayController.OnCraftButtonClick(Game, GameView, this);
        public void OnModelEventDecorSlotStateChanged(global::Miraren.TravellersCafe.EventsData.ModelEventDecorSlotStateChangedData eventData) => CraftItemMenuOverlayController.OnModelEventDecorSlotStateChanged(Game, GameView, this, eventData);
        public void OnModelEventBarnItemUpdated(global::Miraren.TravellersCafe.EventsData.ModelEventBarnItemUpdatedData eventData) => CraftItemMenuOverlayController.OnModelEventBarnItemUpdated(Game, GameView, this, eventData);
    }
}
