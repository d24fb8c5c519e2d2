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
        public bool IsShowUnlockedOutfitsOnly { get; set; }
        public Pet Pet { get; private set; }
        public OutfitPart[] outfitParts;

        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            PetSpriteExt.OnInitialize(game, gameView, this);
        }

        public void UpdateOutfit(PetOutfitSlot outfitSlot) => PetSpriteExt.UpdateOutfit(game, gameView, this, outfitSlot);
    }
}
