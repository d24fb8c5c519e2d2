/*
 * Shows each prop of a pet prop view only when the given evolution tier falls inside that prop's
 * tier range, and hides it otherwise, so one view can hold props for several tiers.
 */
using DG.Tweening;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    public static class PetPropViewExt
    {
        public static void Initialize(PetPropView propView, int evoTier)
        {
            foreach (var prop in propView.props)
            {
                var minTier = Mathf.Max(prop.minTier, 0);
                // A negative minTier counts as 0 and a negative maxTier means no upper bound; for
                // example minTier -1 and maxTier -1 keep the prop active for every evoTier of 0 or
                // more.
                var maxTier = prop.maxTier < 0 ? int.MaxValue : prop.maxTier;
                
                if (minTier <= evoTier && evoTier <= maxTier)
                {
                    prop.gameObject.SetActive(true);
                }
                else
                {
                    prop.gameObject.SetActive(false);
                }
            }
        }
    }
}
