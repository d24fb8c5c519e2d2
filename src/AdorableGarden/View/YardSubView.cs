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
    /// YardSubView; YardSubViewExt holds its logic.
    /// </summary>
    public partial class YardSubView : RoomSubView
    {
        public UIObjectPool decorUpgradeButtonPool;
        public YardView YardView { get; set; }
        YardGame game;
        YardGameView gameView;
        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game as YardGame;
            this.gameView = gameView as YardGameView;
            YardSubViewExt.OnInitialize(game, gameView, this);
        }

        /// <summary>
        /// For a yard view made as its prefab would hold it, outside OnInitialize (the start's yard
        /// room): the game and view it serves, and the upgrade buttons of the choices already cached.
        /// </summary>
        public void Join(YardGame game, YardGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            OnModelEventDecorUpgradeChoiceChanged(EventDataPool.instance.GetModelEventDecorUpgradeChoiceChangedData(game.decorUpgradeChoices));
        }

        public void OnPostInitialize() => YardSubViewExt.OnPostInitialize(game, gameView, this);
        public void OnModelEventDecorUpgradeChoiceChanged(ModelEventDecorUpgradeChoiceChangedData eventData) => YardSubViewExt.OnModelEventDecorUpgradeChoiceChanged(game, gameView, this, eventData);

        public new YardView GetRoomView()
        {
            return YardView != null ? YardView : roomParent.GetComponentInChildren<YardView>();
        }
    }
}
