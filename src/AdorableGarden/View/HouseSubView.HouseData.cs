using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public partial class HouseSubView
    {
        /// <summary>
        /// One house category's place in the sub view: where its house views go, the UI anchor
        /// holding its UIHouseView and the canvas shown while the category is on screen.
        /// </summary>
        [Serializable]
        public partial class HouseData
        {
            public HouseCategory houseCategory;
            public Transform houseViewParent;
            public UIAnchor anchorUi;
            public Canvas uiCanvas;
        }
    }
}
