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
    /// UIHouseView; UIHouseViewExt holds its logic.
    /// </summary>
    public partial class UIHouseView : MonoBehaviour
    {
        public Action onEditEndRequested;
        public Action<long> onEditStartRequested;
        public Action<int> onHouseIndexChangeRequested;
        public HouseCategory HouseCategory { get; set; }
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void OnDecorLayerChangeRequested(Vector2 moveDir) => UIHouseViewExt.OnDecorLayerChangeRequested(game, gameView, this, moveDir);
        public void OnFlipRequested(long instanceId) => UIHouseViewExt.OnFlipRequested(game, gameView, this, instanceId);
        public void OnObjectRemoveRequested(long instanceId) => UIHouseViewExt.OnObjectRemoveRequested(game, gameView, this, instanceId);
        public void OnDecorRemoveAllRequested() => UIHouseViewExt.OnDecorRemoveAllRequested(game, gameView, this);
        public void OnDecorEditDoneRequested(long instanceId) => UIHouseViewExt.OnDecorEditDoneRequested(game, gameView, this, instanceId);
    }
}
