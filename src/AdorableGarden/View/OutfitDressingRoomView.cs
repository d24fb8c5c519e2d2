/*
 * The dressing room panel holds the slot columns, the avatar sprites for you and your partner,
 * their pet infos and the render texture the avatars are drawn into. Initialize keeps the game,
 * the game view and a lookup from column index to avatar, then hands setup to
 * OutfitDressingRoomViewExt. Slot updates and pet events forward there with the same stored state.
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
    /// OutfitDressingRoomView; OutfitDressingRoomViewExt holds its logic.
    /// </summary>
    public partial class OutfitDressingRoomView : MonoBehaviour
    {
        public AvatarOutfitSlotView[] avatarOutfitViews;
        /// <summary>
        /// As a property it is not serialized by Unity, so it is assigned at runtime rather than in
        /// the inspector.
        /// </summary>
        public AvatarSprite AvatarSpriteYou { get; set; }
        public AvatarSprite AvatarSpritePartner { get; set; }
        public UIPetInfo PetInfoYou { get; set; }
        public UIPetInfo PetInfoPartner { get; set; }
        public UIAnchor anchorAvatarRender;
        public RenderTexture avatarRenderTex;
        /// <summary>
        /// Which avatar each slot column dresses (0 you, 1 partner): the player's own or a neighbour's.
        /// </summary>
        public Func<int, Model.Avatar> GetAvatarByIndex { get; set; }
        BaseGame game;
        BaseGameView gameView;
        public void Initialize(BaseGame game, BaseGameView gameView, Func<int, Model.Avatar> getAvatarByIndex)
        {
            this.game = game;
            this.gameView = gameView;
            // The lookup is assigned before the Ext call, so it is already in place when
            // OutfitDressingRoomViewExt.Initialize runs.
            GetAvatarByIndex = getAvatarByIndex;
            OutfitDressingRoomViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// No subscription in this class binds these methods, so they act only when other code
        /// calls them, and they pass null state if that happens before Initialize.
        /// </summary>
        public void OnOutfitSlotUpdated(GearSlot slot) => OutfitDressingRoomViewExt.OnOutfitSlotUpdated(game, gameView, this, slot);
        public void OnModelEventEquippedPetChanged(ModelEventEquippedPetChangedData eventData) => OutfitDressingRoomViewExt.OnModelEventEquippedPetChanged(game, gameView, this, eventData);
        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => OutfitDressingRoomViewExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
    }
}
