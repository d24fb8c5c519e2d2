/*
 * Shows one sub-chapter of a chapter in the prestige grid. Initialize records the game, view,
 * chapter and sub-chapter, then passes setup to GardenPrestigeCellExt. Refresh and the prestige
 * button click carry no arguments of their own and rely on those stored values. The cell has its
 * own prestige request hook, which a scroller can pass on to the garden view.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One sub-chapter of the garden's chapter in the prestige view: done, current (with its
    /// requirement or prestige button) or ahead.
    /// </summary>
    public partial class GardenPrestigeCell : EnhancedGridCell
    {
        public RectTransform floorTrans;
        public float floorStartX;
        public float singleFloorX;
        public GameObject ladder;
        public GameObject completedIcon;
        public GameObject youAreHereIcon;
        public GameObject requirementPanel;
        public TMP_Text requirementText;
        public GameObject prestigePanel;
        public TMP_Text prestigeButtonText;
        public UIObjectPool starPool;
        public UIAnchor anchorCropIcon;
        public ChapterTemplate ChapterTemplate;
        public int SubChapter;
        /// <summary>
        /// This is the cell's own hook, separate from the view's.
        /// GardenPrestigeScroller.OnViewEventGardenPrestigeRequested has the matching signature for
        /// passing requests on.
        /// </summary>
        public Action<ViewEventGardenPrestigeRequestedData> ViewEventGardenPrestigeRequested;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, ChapterTemplate chapterTemplate, int subChapter)
        {
            this.game = game;
            this.gameView = gameView;
            // ChapterTemplate and SubChapter must be set before the Ext call, because the
            // parameterless Refresh and the button click later read them from the cell. A recycled
            // cell therefore shows whatever was last passed to Initialize.
            ChapterTemplate = chapterTemplate;
            SubChapter = subChapter;
            GardenPrestigeCellExt.Initialize(game, gameView, this, chapterTemplate, subChapter);
        }

        public void Refresh() => GardenPrestigeCellExt.Refresh(game, gameView, this);
        /// <summary>
        /// The click forwards only the stored game, view and cell, so the cell must have been
        /// initialized first or the stored references are null.
        /// </summary>
        public void OnPrestigeButtonClick() => GardenPrestigeCellExt.OnPrestigeButtonClick(game, gameView, this);
    }
}
