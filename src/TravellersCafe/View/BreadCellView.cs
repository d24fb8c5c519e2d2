using System;
using Miraren.TravellersCafe.Model;
using TMPro;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One bread of the bread list, with its hearts; a tap selects it (onSelected).
    /// </summary>
    public partial class BreadCellView : MonoBehaviour
    {
        public TMP_Text heartsText;

        public Action<BreadCellView> onSelected;

        public int BreadIndex { get; private set; }
        public Bread Bread { get; private set; }

        public void Initialize(int breadIndex, Bread bread)
        {
            BreadIndex = breadIndex;
            Bread = bread;
            heartsText?.SetText(bread.GetTotalHearts().ToString());
        }

        public void OnButtonClick() => onSelected?.Invoke(this);
    }
}
