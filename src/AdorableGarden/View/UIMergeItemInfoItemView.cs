/*
 * One item slot in the item info displays: a template's sprite plus optional arrow, selection,
 * new-item, chance-up, generator and drop-chance markers. OnInitialize stores the game, view and
 * template id, then forwards every flag to UIMergeItemInfoItemViewExt. InitializeInfo is the same
 * call under another name.
 */
using DG.Tweening;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using RandomUtil;
using RedBlueGames.Tools.TextTyper;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using echo17.EnhancedUI.EnhancedGrid;
namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemInfoItemViewExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoItemView : MonoBehaviour
    {
        public GameObject arrow;
        public UIButton button;
        public Image chanceUpIcon;
        public TMP_Text dropChance;
        public Image generatorIcon;
        public Image newIcon;
        public GameObject questionmark;
        public Image selectedIcon;
        public SkyAssetSpriteRenderer spriteRndr;

        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Only OnInitialize sets it, so it holds the template id this slot was last initialized
        /// with.
        /// </summary>
        public string TemplateId { get; private set; }

        /// <summary>
        /// Null for a null or empty id, with no lookup. Otherwise it returns the template found by
        /// MBItemTemplate.GetById.
        /// </summary>
        public MBItemTemplate GetItemTemplate() => string.IsNullOrEmpty(TemplateId) ? null : MBItemTemplate.GetById(TemplateId);

        /// <summary>
        /// With the defaults, InitializeInfo(game, view, id, true) passes isRevealed true,
        /// isSelected false, hasArrow false, chance 0 and both icon flags false.
        /// </summary>
        public void InitializeInfo(BaseGame game, BaseGameView gameView, string templateId, bool isRevealed, bool isSelected = false, bool hasArrow = false, float chance = 0f, bool hasChancesUpIcon = false, bool hasNewItemIcon = false)
            => OnInitialize(game, gameView, templateId, isRevealed, isSelected, hasArrow, chance, hasChancesUpIcon, hasNewItemIcon);

        public void OnInitialize(BaseGame game, BaseGameView gameView, string templateId, bool isRevealed, bool isSelected = false, bool hasArrow = false, float chance = 0f, bool hasChancesUpIcon = false, bool hasNewItemIcon = false)
        {
            this.game = game;
            this.gameView = gameView;
            // Stored before the Ext call, so GetItemTemplate already answers for the new id while
            // that call runs.
            TemplateId = templateId;
            UIMergeItemInfoItemViewExt.OnInitialize(game, gameView, this, templateId, isRevealed, isSelected, hasArrow, chance, hasChancesUpIcon, hasNewItemIcon);
        }

    }
}
