/*
 * Holds a list of prop views; Initialize passes the view and an evolution tier to PetPropViewExt,
 * with no game or game view involved.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// PetPropView; PetPropViewExt holds its logic.
    /// </summary>
    public partial class PetPropView : MonoBehaviour
    {
        /// <summary>
        /// Starts as an empty list rather than null, so walking it before anything is added runs
        /// zero times.
        /// </summary>
        public List<PropView> props = new List<PropView>();

        public void Initialize(int evoTier) => PetPropViewExt.Initialize(this, evoTier);
    }
}
