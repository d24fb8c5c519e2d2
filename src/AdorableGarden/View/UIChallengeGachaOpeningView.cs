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
    /// UIChallengeGachaOpeningView; UIChallengeGachaOpeningViewExt holds its logic.
    /// </summary>
    public partial class UIChallengeGachaOpeningView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;
        public void Initialize(BaseGame game, BaseGameView gameView, IEnumerable<LootChest> chests, string lootboxTemplateId, bool showItemListOnly)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeGachaOpeningViewExt.Initialize(game, gameView, this, chests, lootboxTemplateId, showItemListOnly);
        }

        public void OnChestOpen() => UIChallengeGachaOpeningViewExt.OnChestOpen(game, gameView, this);
        public void OnUpdateFourFPS() => UIChallengeGachaOpeningViewExt.OnUpdateFourFPS(game, gameView, this);
        public void OnRerollButtonClick() => UIChallengeGachaOpeningViewExt.OnRerollButtonClick(game, gameView, this);
        public void OnBuyButtonClick() => UIChallengeGachaOpeningViewExt.OnBuyButtonClick(game, gameView, this);
        public void OnModelEventChallengeGachaItemsUpdated(ModelEventChallengeGachaItemsUpdatedData eventData) => UIChallengeGachaOpeningViewExt.OnModelEventChallengeGachaItemsUpdated(game, gameView, this, eventData);
    }
}
