using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIDecorShopDecorCell; UIDecorShopDecorCellExt holds its logic.
    /// </summary>
    public partial class UIDecorShopDecorCell : MonoBehaviour
    {
        public UIAnchor anchorAlert;
        public Animator animator;
        public Button button;
        public UICostButton costButton;
        public bool isSoldOut;
        public GameObject ownedPanel;
        public GameObject soldOutPanel;
        public TMP_Text soldOutText;
        public string TemplateId { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIDecorShopDecorCellExt.Initialize(game, gameView, this);
        }

        public void ApplySoldOutAnimation() => UIDecorShopDecorCellExt.ApplySoldOutAnimation(this);
    }
}
