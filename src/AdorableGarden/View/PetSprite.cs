using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// PetSpriteExt holds its logic.
    /// </summary>
    public class PetSprite : MonoBehaviour
    {
        /// <summary>
        /// Where the outfit of one slot (transport, accessory...) is drawn on the pet.
        /// </summary>
        [Serializable]
        public class OutfitPart
        {
            public PetOutfitSlot slot;
            public UIAnchor anchor;
        }

        public bool IsShowUnlockedOutfitsOnly { get; set; }
        public Pet Pet { get; private set; }
        public OutfitPart[] outfitParts;

        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, Pet pet, bool isShowUnlockedOutfitsOnly)
        {
            Pet = pet;
            IsShowUnlockedOutfitsOnly = isShowUnlockedOutfitsOnly;
            OnInitialize(game, gameView);
        }

        /// <summary>
        /// Shows a pet template in its base tier and colour, without an owned pet behind it.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string templateId, bool isShowUnlockedOutfitsOnly)
            => Initialize(game, gameView, Pet.CreateNew(templateId, 0, -1), isShowUnlockedOutfitsOnly);

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetSpriteExt.OnInitialize(game, gameView, this);
        }

        public void UpdateOutfit(PetOutfitSlot outfitSlot) => PetSpriteExt.UpdateOutfit(game, gameView, this, outfitSlot);
    }
}
