/*
 * A card in a decor series. Initialize only stores the game and view. Bind passes the card index,
 * the rewards and the cost to DecorSeriesCardViewExt, and SetState applies a DecorSeriesCardState.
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
    /// DecorSeriesCardView; DecorSeriesCardViewExt holds its logic.
    /// </summary>
    public partial class DecorSeriesCardView : MonoBehaviour
    {
        public DecorSeriesCardCircle[] circles;
        public Action<int> onClick;
        public Animator animator;
        public UICostButton costButton;
        public TMP_Text stepText;
        public int Index { get; set; }
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Makes no Ext call, so the card has no content until Bind runs.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        /// <summary>
        /// Bind must follow Initialize, because it passes the stored game and view.
        /// </summary>
        public void Bind(int index, List<LootChest> rewards, LootChest cost) => DecorSeriesCardViewExt.Bind(game, gameView, this, index, rewards, cost);
        /// <summary>
        /// SetState needs neither game nor view, so it can run before Initialize.
        /// </summary>
        public void SetState(DecorSeriesCardState state) => DecorSeriesCardViewExt.SetState(this, state);
    }
}
