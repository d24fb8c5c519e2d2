using System;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One of the stork's gifts to pick.
    /// </summary>
    public partial class SpecialGuestStorkGiftButton : MonoBehaviour
    {
        public GameObject buttonPanel;
        public UIChestInfo chestInfo;
        public GameObject chestPanel;
        public GameObject claimedPanel;
        public Action onClick;
    }
}
