/*
 * Lays out one cell of the prestige ladder for a single subchapter of a chapter and keeps its
 * state in step with the game's current subchapter. Initialize places the floor strip, ladder,
 * crop preview, requirement text and stars, then ends with the same current-chapter pass that
 * Refresh reruns on its own. That pass reads the chapter template and subchapter index stored on
 * the cell rather than the arguments given to Initialize. A prestige click is forwarded as a view
 * event carrying pooled event data.
 */
using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.View;

using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class GardenPrestigeCellExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, GardenPrestigeCell cell, ChapterTemplate chapterTemplate, int subChapter)
        {
            // Subchapters are indexed from 0, so the last one is numSubChaps - 1.
            int numSubChaps = chapterTemplate.GetNumSubChaps();

            // Floor
            cell.floorTrans.anchoredPosition = new Vector2(cell.floorStartX + cell.singleFloorX * subChapter, cell.floorTrans.anchoredPosition.y);

            // Ladder
            cell.ladder.SetActive(subChapter < numSubChaps - 1);

            // Crop icon
            InitializeCropIcon(cell, chapterTemplate, subChapter);

            // Requirements
            LootChest requirement = game.GetPretigeRequirement();
            // With no requirement the text is left untouched, so it keeps whatever it last held.
            if (requirement != null)
            {
                StringParamLoc reqString = requirement.GetRequirementString();
                cell.requirementText.SetText(reqString);
            }

            // Stars
            cell.starPool.ReleaseAll();
            // The loop is inclusive, so a cell shows subChapter + 1 stars, e.g. 3 stars for
            // subchapter 2; releasing first stops stars from piling up across calls.
            for (int i = 0; i <= subChapter; i++)
            {
                cell.starPool.Get();
            }

            // Is current
            InitializeIsCurChapter(game, gameView, cell);
        }

        public static void Refresh(GardenGame game, GardenGameView gameView, GardenPrestigeCell cell)
        {
            InitializeIsCurChapter(game, gameView, cell);
        }

        /// <summary>
        /// Raised only when something has subscribed; the cell does not start the prestige itself.
        /// </summary>
        public static void OnPrestigeButtonClick(GardenGame game, GardenGameView gameView, GardenPrestigeCell cell)
        {
            if (cell.ViewEventGardenPrestigeRequested != null)
            {
                cell.ViewEventGardenPrestigeRequested(EventDataPool.instance.GetViewEventPrestigeRequestedData());
            }
        }

        private static void InitializeCropIcon(GardenPrestigeCell cell, ChapterTemplate chapterTemplate, int subChapter)
        {
            // An out-of-range index leaves the icon anchor as it was instead of throwing on the
            // lookups below.
            if (subChapter < 0 || subChapter >= chapterTemplate.GetNumSubChaps())
            {
                return;
            }

            GardenTemplate gardenTemplate = GardenTemplate.GetGardenTemplateById(chapterTemplate.GetSubChapterByIndex(subChapter));
            // Only the first crop floor and first planter of the subchapter's garden are used for
            // the preview.
            CropFloorDef cropFloorDef = gardenTemplate.cropFloorDefs[0];
            SkyAssetPrefab planterPrefab = gardenTemplate.planterPrefabs[0];
            CropTemplate cropTemplate = CropTemplate.GetCropById(cropFloorDef.defId);
            SkyAssetPrefab cropSpritePrefab = cropTemplate.spritePrefab;

            // The delegate is the factory that builds the object to be rendered into the cell's
            // icon anchor; returning null means nothing was built.
            MetaManager.instance.view.GetSubView<RenderToUISubView>().Render(cell.anchorCropIcon,
                delegate ()
                {
                    PlanterView planterView = planterPrefab.Instantiate<PlanterView>();
                    if (planterView != null)
                    {
                        // Set crop skin prefab
                        planterView.anchorCrop.SetPrefab(cropSpritePrefab);

                        // Set crop stage 1
                        planterView.anchorCrop.AddChild();

                        return planterView.gameObject;
                    }

                    return null;
                });
        }

        /// <summary>
        /// Current cell: shows the prestige button when prestige is possible, otherwise the
        /// requirement panel, and never the completed tick. Other cells: both panels hidden, and
        /// the tick only for subchapters already passed, e.g. with current 2, cells 0 and 1 are
        /// ticked and cell 3 is not.
        /// </summary>
        private static void InitializeIsCurChapter(GardenGame game, GardenGameView gameView, GardenPrestigeCell cell)
        {
            int numSubChaps = cell.ChapterTemplate.GetNumSubChaps();
            int curSubChapIndex = game.GetCurrentSubChapter();
            bool isCurChapter = (curSubChapIndex == cell.SubChapter);
            cell.youAreHereIcon.SetActive(isCurChapter);
            if (isCurChapter)
            {
                if (game.IsCanPrestige())
                {
                    cell.prestigePanel.SetActive(true);
                    cell.requirementPanel.SetActive(false);

                    // Prestiging from the last subchapter leads to a new chapter (Move); from any
                    // earlier one it rebuilds in place (Renovate).
                    bool isEnd = curSubChapIndex >= numSubChaps - 1;
                    cell.prestigeButtonText.SetText(isEnd ? I2.Loc.ScriptLocalization.Prestige.Move : I2.Loc.ScriptLocalization.Prestige.Renovate);
                }
                else
                {
                    cell.prestigePanel.SetActive(false);
                    cell.requirementPanel.SetActive(true);
                }
                
                cell.completedIcon.SetActive(false);
            }
            else
            {
                cell.prestigePanel.SetActive(false);
                cell.requirementPanel.SetActive(false);
                cell.completedIcon.SetActive(cell.SubChapter < curSubChapIndex);
            }
        }
    }
}
