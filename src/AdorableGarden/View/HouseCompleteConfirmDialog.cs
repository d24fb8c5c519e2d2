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
    /// HouseCompleteConfirmDialog; HouseCompleteConfirmDialogExt holds its logic.
    /// </summary>
    public partial class HouseCompleteConfirmDialog : MonoBehaviour
    {
        HouseGameView gameView;
        public void Initialize(Model.HouseGame game, HouseGameView gameView, System.Action onConfirm)
        {
            this.gameView = gameView;
            HouseCompleteConfirmDialogExt.Initialize(game, gameView, this, onConfirm);
        }

        public void OnConfirmButtonClick(Model.HouseGame game) => HouseCompleteConfirmDialogExt.OnConfirmButtonClick(game, gameView, this);
        public void OnCancelButtonClick(Model.HouseGame game) => HouseCompleteConfirmDialogExt.OnCancelButtonClick(game, gameView, this);
    }
}
