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
    /// HouseCameraControl; HouseCameraControlExt holds its logic.
    /// </summary>
    public partial class HouseCameraControl : MonoBehaviour
    {
        HouseGameView gameView;
        public void Initialize(HouseGameView gameView)
        {
            this.gameView = gameView;
            HouseCameraControlExt.Initialize(gameView, this);
        }

        public void OnViewDisplayChanged(bool isDisplay) => HouseCameraControlExt.OnViewDisplayChanged(gameView, this, isDisplay);
        public UnityEngine.Camera GetCameraByHouseType(HouseType houseType) => HouseCameraControlExt.GetCameraByHouseType(gameView, this, houseType);
        public void OnViewEventHouseDisplayCategoryChanged(ViewEventHouseDisplayCategoryChangedData eventData) => HouseCameraControlExt.OnViewEventHouseDisplayCategoryChanged(gameView, this, eventData);
    }
}
