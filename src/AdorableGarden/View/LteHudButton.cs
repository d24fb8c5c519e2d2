/*
 * HUD button for one live event. In Awake it builds its parts and wires a Button tap to
 * OnButtonClick. Initialize later stores the context and the event id and lets LteHudButtonExt
 * draw it. Clicks then forward to the extension.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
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
    /// LteHudButtonExt holds its logic.
    /// </summary>
    public class LteHudButton : MonoBehaviour
    {
        /// <summary>
        /// Set in Initialize, so it is null before then.
        /// </summary>
        public string LiveEventId { get; set; }
        public UIAnchor anchorIcon;
        public TMP_Text timerText;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, and the button's tap runs its click.
        /// </summary>
        void Awake()
        {
            // Runs before Initialize. A tap before Initialize would forward a null game and game
            // view.
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).gameObject.AddComponent<Button>().onClick.AddListener(OnButtonClick);
        }

        public void Initialize(BaseGame game, BaseGameView gameView, string liveEventId)
        {
            this.game = game;
            this.gameView = gameView;
            // The id is stored here and also passed directly to the extension.
            LiveEventId = liveEventId;
            LteHudButtonExt.Initialize(game, gameView, this, liveEventId);
        }

        public void OnButtonClick() => LteHudButtonExt.OnButtonClick(game, gameView, this);
    }
}
