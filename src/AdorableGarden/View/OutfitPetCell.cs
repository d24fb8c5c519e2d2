using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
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
    /// A pet in the outfit grid's pet page (OutfitPetCellExt holds its logic); a click reports the pet's template id.
    /// </summary>
    public class OutfitPetCell : OutfitCellBase
    {
        public UIUnitInfo equippedAvatarIcon;
        public GameObject equippedPanel;
        public UIPetInfo petInfo;

        public override void OnInitialize() => OutfitPetCellExt.OnInitialize(game, gameView, this);
        public void Refresh(string petId) => OutfitPetCellExt.Refresh(game, gameView, this, petId);
    }
}
