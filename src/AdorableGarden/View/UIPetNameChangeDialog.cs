using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.View;
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetNameChangeDialogExt holds its logic.
    /// </summary>
    public class UIPetNameChangeDialog : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, Pet pet)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetNameChangeDialogExt.Initialize(game, gameView, this, pet);
        }

        public void OnInputChanged(string input) => UIPetNameChangeDialogExt.OnInputChanged(game, gameView, this, input);
        public void OnConfirmButtonClick() => UIPetNameChangeDialogExt.OnConfirmButtonClick(game, gameView, this);
        public void OnModelEventPetNameChanged(ModelEventPetNameChangedData eventData) => UIPetNameChangeDialogExt.OnModelEventPetNameChanged(game, gameView, this, eventData);
    }
}
