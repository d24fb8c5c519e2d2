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
    /// HouseDecorFrontOverlay; HouseDecorFrontOverlayExt holds its logic.
    /// </summary>
    public partial class HouseDecorFrontOverlay : MonoBehaviour
    {

        public void OnInitialize() => HouseDecorFrontOverlayExt.OnInitialize(this);
        public void OnUpdate(float deltaTime) => HouseDecorFrontOverlayExt.OnUpdate(this, deltaTime);
    }
}
