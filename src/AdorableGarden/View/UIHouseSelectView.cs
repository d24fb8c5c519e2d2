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
    /// UIHouseSelectView; UIHouseSelectViewExt holds its logic.
    /// </summary>
    public partial class UIHouseSelectView : MonoBehaviour
    {
        HouseGameView gameView;
        public void OnInitialize(Model.HouseGame game, HouseGameView gameView)
        {
            this.gameView = gameView;
            UIHouseSelectViewExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload(Model.HouseGame game) => UIHouseSelectViewExt.OnUnload(game, gameView, this);
        public void CloseView(int selectedIndex) => UIHouseSelectViewExt.CloseView(this, selectedIndex);
        public IEnumerator WaitForViewCloseDone() => UIHouseSelectViewExt.WaitForViewCloseDone(this);
        public void OnViewDisplayChanged(Model.HouseGame game, bool isDisplay) => UIHouseSelectViewExt.OnViewDisplayChanged(game, gameView, this, isDisplay);
        public void OnViewEventHouseDisplayCategoryChanged(Model.HouseGame game, ViewEventHouseDisplayCategoryChangedData eventData) => UIHouseSelectViewExt.OnViewEventHouseDisplayCategoryChanged(game, gameView, this, eventData);
    }
}
