using System;
using System.Collections.Generic;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Lets the player pick which saved account to continue; confirming reports the chosen pid.
    /// </summary>
    public class ChooseAccountView : MonoBehaviour
    {
        public ChooseAccountScroller scroller;
        public UIButton confirmButton;
        public string SelectedPid;
        public Action<string> onConfirm;

        public void Start() => ChooseAccountViewExt.Start(this);
        public void Initialize(List<dbPlayer> players, string curPid) => ChooseAccountViewExt.Initialize(this, players, curPid);
        public void OnConfirmButtonClick() => ChooseAccountViewExt.OnConfirmButtonClick(this);
    }
}
