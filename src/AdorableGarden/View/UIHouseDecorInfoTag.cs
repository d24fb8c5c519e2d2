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
    /// UIHouseDecorInfoTag; UIHouseDecorInfoTagExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorInfoTag : MonoBehaviour
    {
        BaseGameView gameView;
        public void OnInitialize(AdorableGarden.Model.BaseGame game, BaseGameView gameView)
        {
            this.gameView = gameView;
            UIHouseDecorInfoTagExt.OnInitialize(game, gameView, this);
        }

        public void SetTags(AdorableGarden.Model.BaseGame game, HouseDecorTags tags) => UIHouseDecorInfoTagExt.SetTags(game, gameView, this, tags);
    }
}
