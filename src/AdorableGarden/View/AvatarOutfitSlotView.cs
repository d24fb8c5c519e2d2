using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One outfit slot of an avatar in the dressing room: the worn outfit's info, or the empty
    /// panel.
    /// </summary>
    public partial class AvatarOutfitSlotView : MonoBehaviour
    {
        public GearSlot outfitSlot;
        public GameObject equippedPanel;
        public GameObject unequippedPanel;
        public UIOutfitInfo outfitInfo;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView, Func<int, Avatar> getAvatarFunc, int avatarIndex)
        {
            this.game = game;
            this.gameView = gameView;
            AvatarOutfitSlotViewExt.OnInitialize(this, game, gameView, getAvatarFunc, avatarIndex);
        }
    }
}
