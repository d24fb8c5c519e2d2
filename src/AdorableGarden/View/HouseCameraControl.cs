/*
 * A camera control for the house scene whose public methods all hand their work, along with the
 * stored game view, to static methods on HouseCameraControlExt.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HouseCameraControl; HouseCameraControlExt holds its logic.
    /// </summary>
    public partial class HouseCameraControl : CameraControl
    {
        /// <summary>
        /// Filled in the inspector; it starts empty when the component is made from code.
        /// </summary>
        public List<CameraData> cameras = new List<CameraData>();
        HouseGameView gameView;
        public void Initialize(HouseGameView gameView)
        {
            this.gameView = gameView;
            // The game view is stored before the Ext runs, so any of the forwards below reached
            // during that call already pass it. A call made before Initialize passes null instead.
            HouseCameraControlExt.Initialize(gameView, this);
        }

        public void OnViewDisplayChanged(bool isDisplay) => HouseCameraControlExt.OnViewDisplayChanged(gameView, this, isDisplay);
        public UnityEngine.Camera GetCameraByHouseType(HouseType houseType) => HouseCameraControlExt.GetCameraByHouseType(gameView, this, houseType);
        public void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => HouseCameraControlExt.OnViewEventHouseDisplayCategoryChanged(gameView, this, eventData);
    }
}
