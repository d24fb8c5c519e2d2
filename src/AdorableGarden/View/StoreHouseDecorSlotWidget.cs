using System;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One decor-type tab of the store's house page: the scroller listing that type's decor of a
    /// house template. Clicks on its decor cells reach onDecorClick.
    /// </summary>
    public partial class StoreHouseDecorSlotWidget : MonoBehaviour
    {
        public StoreHouseDecorScroller scroller;
        public Action<string> onDecorClick;
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// Prepares the scroller for the house template before the tab is first shown.
        /// </summary>
        public void PreInitialize(string houseTemplateId)
        {
            scroller.PreInitialize(houseTemplateId);
        }

        /// <summary>
        /// Fills the scroller with the decor of decorType and passes its clicks on.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string houseTemplateId, HouseDecorType decorType)
        {
            scroller.onDecorClick = OnDecorClick;
            scroller.Initialize(game, gameView, houseTemplateId, decorType, false, false);
            IsInitialized = true;
        }

        public void Refresh()
        {
            scroller.Refresh();
        }

        private void OnDecorClick(string decorId)
        {
            onDecorClick?.Invoke(decorId);
        }
    }
}
