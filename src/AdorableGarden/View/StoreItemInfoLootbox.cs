using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A loot box offer: the box name, roll count, info button and the countdown to the daily
    /// store reset (StoreItemInfoLootboxExt).
    /// </summary>
    public partial class StoreItemInfoLootbox : StoreItemInfo
    {
        public TMP_Text boxNameText;
        public TMP_Text itemCountText;
        public GameObject resetTimerPanel;
        public UITimer resetTimer;

        protected override void OnInitialize() => StoreItemInfoLootboxExt.OnInitialize(game, gameView, this);

        public override void OnUpdateFourFPS() => StoreItemInfoLootboxExt.OnUpdateFourFPS(game, gameView, this);

        public void OnInfoButtonClick() => StoreItemInfoLootboxExt.OnInfoButtonClick(game, gameView, this);
    }
}
