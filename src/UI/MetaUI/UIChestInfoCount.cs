using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// The count part of a chest's info: countText in panelContainer shows the chest's count
    /// (hidden for a single item when hideOnSingleCount).
    /// </summary>
    public class UIChestInfoCount : MonoBehaviour
    {
        public GameObject panelContainer;
        public UITextInt countText;
        public bool hideOnSingleCount;

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null) => UIChestInfoCountController.OnChestChanged(game, this, chest);
        public void SetCount(CoreGame game, LootData.Chest chest, long count) => UIChestInfoCountController.SetCount(game, this, chest, count);
    }
}
