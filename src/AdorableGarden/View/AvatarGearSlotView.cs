using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One gear slot of an avatar in the dressing room: the equipped gear's info, or the empty
    /// panel.
    /// </summary>
    public partial class AvatarGearSlotView : MonoBehaviour
    {
        public GearSlot gearSlot;
        public GameObject equippedPanel;
        public GameObject unequippedPanel;
        public UIGearInfo gearInfo;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, Func<int, Avatar> getAvatarFunc, int avatarIndex)
        {
            this.game = game;
            this.gameView = gameView;
            this.getAvatarFunc = getAvatarFunc;
            this.avatarIndex = avatarIndex;
            AvatarGearSlotViewExt.Initialize(game, gameView, this, getAvatarFunc, avatarIndex);
        }
    }
}
