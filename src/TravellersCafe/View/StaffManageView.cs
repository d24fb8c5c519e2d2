using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class StaffManageView : MonoBehaviour
    {
        public CoreGame Game { get; private set; }

        public void OnModelEventSkinEquipped(ModelEventSkinEquippedData eventData) => StaffManageViewController.OnModelEventSkinEquipped(Game, this, eventData);
    }
}
