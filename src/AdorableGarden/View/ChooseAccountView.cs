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

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the confirm button running its click,
        /// the scroller's grid copying a blank account cell.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).confirmButton.onClick.AddListener(OnConfirmButtonClick);
            scroller.cellPrefab = scroller.cellPrefab != null ? scroller.cellPrefab : UIHouseDecorFilterView.CellPrefab<ChooseAccountCell>(scroller.transform, "CellPrefab");
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(scroller);
        }

        public void Start() => ChooseAccountViewExt.Start(this);
        public void Initialize(List<dbPlayer> players, string curPid) => ChooseAccountViewExt.Initialize(this, players, curPid);
        public void OnConfirmButtonClick() => ChooseAccountViewExt.OnConfirmButtonClick(this);
    }
}
