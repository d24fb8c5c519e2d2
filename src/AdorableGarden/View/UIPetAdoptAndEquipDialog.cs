using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetAdoptAndEquipDialogExt holds its logic.
    /// </summary>
    public class UIPetAdoptAndEquipDialog : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetAdoptAndEquipDialogExt.Initialize(game, gameView, this);
        }

        public void OnUnload() => UIPetAdoptAndEquipDialogExt.OnUnload(game, gameView, this);
        public void OnScreenButtonPress() => UIPetAdoptAndEquipDialogExt.OnScreenButtonPress(game, gameView, this);
        public void OnAdoptButtonClick() => UIPetAdoptAndEquipDialogExt.OnAdoptButtonClick(game, gameView, this);
        public void OnModelEventPetAdopted(ModelEventPetAdoptedData eventData) => UIPetAdoptAndEquipDialogExt.OnModelEventPetAdopted(game, gameView, this, eventData);
        public void OnEquipButtonClick() => UIPetAdoptAndEquipDialogExt.OnEquipButtonClick(game, gameView, this);
        public void OnNotEquipButtonClick() => UIPetAdoptAndEquipDialogExt.OnNotEquipButtonClick(game, gameView, this);
        public void OnAvatar0ButtonClick() => UIPetAdoptAndEquipDialogExt.OnAvatar0ButtonClick(game, gameView, this);
        public void OnAvatar1ButtonClick() => UIPetAdoptAndEquipDialogExt.OnAvatar1ButtonClick(game, gameView, this);
        public void OnModelEventEquippedPetChanged(ModelEventEquippedPetChangedData eventData) => UIPetAdoptAndEquipDialogExt.OnModelEventEquippedPetChanged(game, gameView, this, eventData);
    }
}
