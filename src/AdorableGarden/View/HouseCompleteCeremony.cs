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
    /// HouseCompleteCeremony; HouseCompleteCeremonyExt holds its logic.
    /// </summary>
    public partial class HouseCompleteCeremony : MonoBehaviour
    {
        HouseGameView gameView;
        public void Initialize(Model.HouseGame game, HouseGameView gameView, Model.House house, string msg, List<LootChest> rewards)
        {
            this.gameView = gameView;
            HouseCompleteCeremonyExt.Initialize(game, gameView, this, house, msg, rewards);
        }

        public void OnClaimButtonClick(Model.HouseGame game) => HouseCompleteCeremonyExt.OnClaimButtonClick(game, gameView, this);
        public UIChestInfo GetRewardView(int index) => HouseCompleteCeremonyExt.GetRewardView(this, index);
    }
}
