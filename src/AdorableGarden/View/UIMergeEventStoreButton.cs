/*
 * A button with a countdown text. Initialize stores the game and its view, then hands the event id
 * to UIMergeEventStoreButtonExt. OnUpdateFourFPS forwards a periodic tick to the same extension,
 * and OnButtonClick forwards clicks. onClick is a hook left for the owner to set.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeEventStoreButtonExt holds its logic.
    /// </summary>
    public partial class UIMergeEventStoreButton : MonoBehaviour
    {
        public Button button;
        public long EndAt { get; set; }
        public UIAnchor anchorAlert;
        public Action onClick;
        public TMP_Text timerText;

        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView, string eventId)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeEventStoreButtonExt.Initialize(game, gameView, this, eventId);
        }

        /// <summary>
        /// Not a Unity message, so it runs only when an owner calls it.
        /// </summary>
        public void OnUpdateFourFPS() => UIMergeEventStoreButtonExt.OnUpdateFourFPS(game, gameView, this);
        /// <summary>
        /// Passes only the button, without the game, unlike Initialize and the tick.
        /// </summary>
        public void OnButtonClick() => UIMergeEventStoreButtonExt.OnButtonClick(this);
    }
}
