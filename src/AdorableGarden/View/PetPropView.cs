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
    /// PetPropView; PetPropViewExt holds its logic.
    /// </summary>
    public partial class PetPropView : MonoBehaviour
    {

        public void Initialize(int evoTier) => PetPropViewExt.Initialize(this, evoTier);
    }
}
