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
    /// AvatarDressingRoomView; AvatarDressingRoomViewExt holds its logic.
    /// </summary>
    public partial class AvatarDressingRoomView : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;
        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            AvatarDressingRoomViewExt.Initialize(game, gameView, this);
        }

        public void OnModelEventGearEquipped(ModelEventGearEquippedData eventData) => AvatarDressingRoomViewExt.OnModelEventGearEquipped(game, gameView, this, eventData);
    }
}
