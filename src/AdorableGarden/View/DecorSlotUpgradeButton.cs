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
    /// DecorSlotUpgradeButton; DecorSlotUpgradeButtonExt holds its logic.
    /// </summary>
    public partial class DecorSlotUpgradeButton : MonoBehaviour
    {
        YardGame game;
        YardGameView gameView;
        public void Initialize(YardGame game, YardGameView gameView, string decorSlotId, LootChoice upgradeChoice)
        {
            this.game = game;
            this.gameView = gameView;
            DecorSlotUpgradeButtonExt.Initialize(game, gameView, this, decorSlotId, upgradeChoice);
        }

        public void OnButtonClick() => DecorSlotUpgradeButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventResourceUpdated(ModelEventResourceUpdatedData eventData) => DecorSlotUpgradeButtonExt.OnModelEventResourceUpdated(game, gameView, this, eventData);
    }
}
