/*
 * One decor choice in a loot pick. Initialize only stores the yard game and view. Preview state,
 * the preview button and the decor-preview view event forward to DecorLootChoiceViewExt.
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
    /// DecorLootChoiceView; DecorLootChoiceViewExt holds its logic.
    /// </summary>
    public partial class DecorLootChoiceView : MonoBehaviour
    {
        /// <summary>
        /// Takes the choice index and the index of the cost paid.
        /// </summary>
        public Action<int, int> onSelected;
        public Action<string> onPreviewRequested;
        public LootChoice LootChoice { get; set; }
        YardGame game;
        YardGameView gameView;

        /// <summary>
        /// Unlike most views here, Initialize makes no Ext call; LootChoice and the callbacks are
        /// not set here.
        /// </summary>
        public void Initialize(YardGame game, YardGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void SetIsPreview(bool isPreview) => DecorLootChoiceViewExt.SetIsPreview(game, gameView, this, isPreview);
        public void OnPreviewButtonClick() => DecorLootChoiceViewExt.OnPreviewButtonClick(game, gameView, this);
        /// <summary>
        /// Only a handler; nothing in this class subscribes it to the view event.
        /// </summary>
        public void OnViewEventDecorPreviewRequested(ViewEventDecorPreviewRequestedData eventData) => DecorLootChoiceViewExt.OnViewEventDecorPreviewRequested(game, gameView, this, eventData);
    }
}
