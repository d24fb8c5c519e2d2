/*
 * A grid cell for a challenge gacha entry. Initialize stores the game and view and lets
 * UIChallengeGachaCellExt fill the gacha info and the owned count. Gacha item updates are then
 * sent to the same Ext.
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
    /// UIChallengeGachaCell; UIChallengeGachaCellExt holds its logic.
    /// </summary>
    public partial class UIChallengeGachaCell : EnhancedGridCell
    {
        public UIChallengeInfoGacha gachaInfo;
        public TMP_Text ownedCountText;
        public GameObject ownedPanel;
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// A grid cell can be shown again for other data, so calling Initialize again replaces the
        /// stored game and view.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeGachaCellExt.Initialize(game, gameView, this);
        }

        public void OnModelEventChallengeGachaItemsUpdated(ModelEventChallengeGachaItemsUpdatedData eventData) => UIChallengeGachaCellExt.OnModelEventChallengeGachaItemsUpdated(game, gameView, this, eventData);
    }
}
