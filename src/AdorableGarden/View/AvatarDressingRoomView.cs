/*
 * Holds the dressing room's slot views, the two avatar sprites with their render target, and the
 * function that picks which avatar each column dresses. Initialize stores the game, the view and
 * that function before AvatarDressingRoomViewExt sets up the room. The gear-equipped handler
 * forwards the same way.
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
    /// AvatarDressingRoomView; AvatarDressingRoomViewExt holds its logic.
    /// </summary>
    public partial class AvatarDressingRoomView : MonoBehaviour
    {
        public AvatarGearSlotView[] avatarGearViews;
        public AvatarSprite AvatarSpriteYou { get; set; }
        public AvatarSprite AvatarSpritePartner { get; set; }
        public UIAnchor anchorAvatarRender;
        public RenderTexture avatarRenderTex;
        GardenGame game;
        GardenGameView gameView;
        /// <summary>
        /// Which avatar each slot column dresses (0 you, 1 partner): the player's own or a neighbour's.
        /// </summary>
        public Func<int, Model.Avatar> GetAvatarByIndex { get; set; }

        public void Initialize(GardenGame game, GardenGameView gameView, Func<int, Model.Avatar> getAvatarByIndex)
        {
            this.game = game;
            this.gameView = gameView;
            // Assigned before the helper runs, because the helper is given this view rather than
            // the function and must reach the function through it.
            GetAvatarByIndex = getAvatarByIndex;
            AvatarDressingRoomViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Not attached to any game event here, so it runs only when it is invoked directly.
        /// </summary>
        public void OnModelEventGearEquipped(ModelEventGearEquippedData eventData) => AvatarDressingRoomViewExt.OnModelEventGearEquipped(game, gameView, this, eventData);
    }
}
