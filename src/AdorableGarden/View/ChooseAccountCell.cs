using System;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One saved account in the account chooser: its id, progress and last update; selecting it
    /// reports its pid.
    /// </summary>
    public class ChooseAccountCell : EnhancedGridCell
    {
        public TMP_Text pidText;
        public TMP_Text chapterNameText;
        public TMP_Text heartLvlText;
        public TMP_Text goldCountText;
        public TMP_Text gemCountText;
        public TMP_Text lastUpdatedText;
        public UIButton selectButton;
        public GameObject selectedIcon;
        public dbPlayer Player;
        public Action<string> onSelected;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the select button running its click.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).selectButton.onClick.AddListener(OnSelectButtonClick);
        }

        public void Initialize(dbPlayer player, string curPid)
        {
            Player = player;
            ChooseAccountCellExt.Initialize(this, player, curPid);
        }

        public void SetIsSelected(bool isSelected) => ChooseAccountCellExt.SetIsSelected(this, isSelected);
        public void OnSelectButtonClick() => ChooseAccountCellExt.OnSelectButtonClick(this);
    }
}
