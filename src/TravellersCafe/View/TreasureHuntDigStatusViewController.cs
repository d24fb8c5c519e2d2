/*
 * Stores each dig counter pip's state in its animator's "IsDug" bool. Initialize sets that bool,
 * and GetIsDug reads it back, so the map controller can compare it with the model and change only
 * the pips that differ.
 */
using UnityEngine;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.Loot;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntDigStatusViewController
    {
        public static void Initialize(TreasureHuntMapView mapView, TreasureHuntDigStatusView statusView, bool isDug)
        {
            statusView.anim.SetBool("IsDug", isDug);
        }

        public static bool GetIsDug(TreasureHuntDigStatusView statusView)
        {
            return statusView.anim.GetBool("IsDug");
        }
    }
}
