using System;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The loot box intro page of the chest opening: the box, the count of boxes left, and the
    /// animation events of the box opening and closing, passed on to onAnimLootboxOpen and
    /// onAnimLootboxClose.
    /// </summary>
    public class UIChestOpeningPageLootbox : UIChestOpeningPage
    {
        public GameObject remainTextPanel;
        public TMP_Text remainCountText;
        public Action onAnimLootboxOpen;
        public Action onAnimLootboxClose;

        public void OnAnimLootboxOpen() => onAnimLootboxOpen?.Invoke();

        public void OnAnimLootboxClose() => onAnimLootboxClose?.Invoke();
    }
}
