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
        protected HouseGame game;
        protected HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        /// <summary>
        /// Asks to edit the decor with instanceId; without one, the decor preview (instance id 0) is edited.
        /// </summary>
        public void RequestEditStart(long instanceId = 0) => onEditStartRequested?.Invoke(instanceId);
        public void RequestEditEnd() => onEditEndRequested?.Invoke();
        public void RequestHouseIndexChange(int houseIndex) => onHouseIndexChangeRequested?.Invoke(houseIndex);

        // What the house sub view tells every house's UI view. A view that does not react to one
        // of these leaves it as it is; each house's own view (ours, challenge, design) overrides
        // those its Ext handles.
        public virtual void OnViewDisplayChanged(bool isDisplay) { }
        public virtual void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) { }
        public virtual void OnModelEventHouseDecorInstanceCreated(ModelEventHouseDecorInstanceCreatedData eventData) { }
        public virtual void OnModelEventHouseChanged(ModelEventHouseChangedData eventData) { }
        public virtual void OnHouseModelEventUnitEntered(HouseModelEventUnitEnteredData eventData) { }
        public virtual void OnHouseModelEventUnitExited(HouseModelEventUnitExitedData eventData) { }
        public virtual void OnHouseDecorEditStart(long instanceId) { }
        public virtual void OnHouseDecorEditEnd() { }

        /// <summary>
        /// Switches to another house of the category; a view with no transition of its own
        /// switches at once.
        /// </summary>
        public virtual IEnumerator OnHouseIndexChanged(int oldHouseIndex, int newHouseIndex, Action onChangeCallback)
        {
            onChangeCallback?.Invoke();
            yield break;
        }

        public void OnDecorLayerChangeRequested(Vector2 moveDir) => UIHouseViewExt.OnDecorLayerChangeRequested(game, gameView, this, moveDir);
        public void OnFlipRequested(long instanceId) => UIHouseViewExt.OnFlipRequested(game, gameView, this, instanceId);
        public void OnObjectRemoveRequested(long instanceId) => UIHouseViewExt.OnObjectRemoveRequested(game, gameView, this, instanceId);
        public void OnDecorRemoveAllRequested() => UIHouseViewExt.OnDecorRemoveAllRequested(game, gameView, this);
        public void OnDecorEditDoneRequested(long instanceId) => UIHouseViewExt.OnDecorEditDoneRequested(game, gameView, this, instanceId);
    }
}
