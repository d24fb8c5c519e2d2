using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The label over an item box: the total value of its items, and a button whose press goes
    /// to onPress (UIItemBoxViewExt).
    /// </summary>
    public class UIItemBoxView : MonoBehaviour
    {
        public UIButton button;
        public UIResourceInfo uiTotalValue;
        public Action onPress;
        public ItemBoxView ItemBoxView { get; private set; }

        protected BaseGame game;
        protected BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, ItemBoxView itemBoxView)
        {
            this.game = game;
            this.gameView = gameView;
            ItemBoxView = itemBoxView;
            OnInitialize();
        }

        protected virtual void OnInitialize() => UIItemBoxViewExt.OnInitialize(game, gameView, ItemBoxView, this);

        public void OnModelEventItemBoxUpdated(ModelEventItemBoxUpdatedData eventData) => UIItemBoxViewExt.OnModelEventItemBoxUpdated(game, gameView, this, eventData);

        public void OnButtonPress() => UIItemBoxViewExt.OnButtonPress(game, gameView, this);
    }
}
