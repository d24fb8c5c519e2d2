using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIDailyDecorShopStoreView; UIDailyDecorShopStoreViewExt holds its logic.
    /// </summary>
    public partial class UIDailyDecorShopStoreView : MonoBehaviour
    {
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
        public void OnPurchaseCommittedRefresh(string decorTemplateId) => UIDailyDecorShopStoreViewExt.OnPurchaseCommittedRefresh(this, decorTemplateId);
        public void OnModelEventHouseWatchAdUnlockCountChanged(ModelEventHouseWatchAdUnlockCountChangedData eventData) => UIDailyDecorShopStoreViewExt.OnModelEventHouseWatchAdUnlockCountChanged(game, gameView, this, eventData);
        public void RequestStageItem(string houseDecorTemplateId) => UIDailyDecorShopStoreViewExt.RequestStageItem(game, gameView, this, houseDecorTemplateId);
    }
}
