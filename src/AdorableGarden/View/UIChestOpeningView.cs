using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using Miraren;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIChestOpeningView; UIChestOpeningViewExt holds its logic.
    /// </summary>
    public class UIChestOpeningView : UIOverlay
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView, IEnumerable<LootChest> chests, string title, bool showItemListOnly, bool isCanOpenNextBox, SkyAssetPrefab chestPrefab)
        {
            this.game = game;
            this.gameView = gameView;
            UIChestOpeningViewExt.OnInitialize(game, gameView, this, chests, title, showItemListOnly, isCanOpenNextBox, chestPrefab);
        }

        public void OnUnload() => UIChestOpeningViewExt.OnUnload(game, gameView, this);

        public override void OnOpen() => UIChestOpeningViewExt.OnOpen(game, gameView, this);

        public void SetBonusChests(int chestIndex, IEnumerable<LootChest> bonusChests) => UIChestOpeningViewExt.SetBonusChests(game, gameView, this, chestIndex, bonusChests);

        public void SetBonusChests(IEnumerable<LootChest> bonusChests) => UIChestOpeningViewExt.SetBonusChests(game, gameView, this, bonusChests);

        public void OnChestOpen() => UIChestOpeningViewExt.OnChestOpen(game, gameView, this);

        public void OnPointerDown(PointerEventData eventData) => UIChestOpeningViewExt.OnPointerDown(game, gameView, this, eventData);

        public void OnAnimLootboxClose() => UIChestOpeningViewExt.OnAnimLootboxClose(this);

        public void OnAnimLootboxOpen() => UIChestOpeningViewExt.OnAnimLootboxOpen(this);

        public void OnScreenButtonClick() => UIChestOpeningViewExt.OnScreenButtonClick(game, gameView, this);

        public new void OnCloseButtonClick() => UIChestOpeningViewExt.OnCloseButtonClick(game, gameView, this);
    }
}
