/*
 * Shows the store inside the daily decor shop: Initialize keeps the game and game view, and every
 * hook forwards them to UIDailyDecorShopStoreViewExt. The public coroutine handles, speech state,
 * used speech keys, preview decor id, opener index and last refresh seconds are working state that
 * persists on the component between those calls. Unload is another name for OnUnload.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIDailyDecorShopStoreView; UIDailyDecorShopStoreViewExt holds its logic.
    /// </summary>
    public partial class UIDailyDecorShopStoreView : MonoBehaviour
    {
        public RawImage previewImage;
        public UIAnchor buyWidgetAnchor;
        public RectTransform guestSpeechBubble;
        public Coroutine guestSpeechRoutine;
        public UIUnitInfo guestUnitInfo;
        public UIHouseDecorSlotWidget slotWidget;
        public Coroutine stageTransitionRoutine;
        /// <summary>
        /// The set is created with the component, so it is not null unless replaced, and keys stay
        /// in it until something removes them.
        /// </summary>
        public HashSet<string> usedSpeechKeys = new HashSet<string>();
        public UIHouseDecorBuyWidget buyWidget;
        public GameObject guestPanel;
        public CanvasGroup guestSpeechCanvasGroup;
        public float guestSpeechHideAt;
        public TMP_Text guestSpeechText;
        public long lastRefreshSecondsShown;
        public int openerIndex;
        public string previewDecorId;
        public UITimer refreshTimer;
        public TMP_Text titleText;
        public HouseView HouseView { get; set; }
        public bool IsGridInitialized { get; set; }
        public bool IsGuestPanelInitialized { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIDailyDecorShopStoreViewExt.Initialize(game, gameView, this);
        }

        public void OnDisplayChanged(bool isDisplay) => UIDailyDecorShopStoreViewExt.OnDisplayChanged(game, gameView, this, isDisplay);
        public void OnUpdateFourFPS() => UIDailyDecorShopStoreViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnUnload() => UIDailyDecorShopStoreViewExt.OnUnload(game, gameView, this);
        /// <summary>
        /// Unlike the other handlers, this passes no game or view, only the view and the decor id.
        /// </summary>
        public void OnPurchaseCommittedRefresh(string decorTemplateId) => UIDailyDecorShopStoreViewExt.OnPurchaseCommittedRefresh(this, decorTemplateId);
        /// <summary>
        /// This class never subscribes this handler to the game's event, so whoever binds it must
        /// also remove it.
        /// </summary>
        public void OnModelEventHouseWatchAdUnlockCountChanged(ModelEventHouseWatchAdUnlockCountChangedData eventData) => UIDailyDecorShopStoreViewExt.OnModelEventHouseWatchAdUnlockCountChanged(game, gameView, this, eventData);
        public void RequestStageItem(string houseDecorTemplateId) => UIDailyDecorShopStoreViewExt.RequestStageItem(game, gameView, this, houseDecorTemplateId);

        /// <summary>
        /// Gives callers the same Unload name as other views; it runs OnUnload with the stored game
        /// and view.
        /// </summary>
        public void Unload() => OnUnload();
    }
}
