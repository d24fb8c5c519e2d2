/*
 * Binds a FeaturedOutfitScroller's grid of outfit cells to its OutfitIds list. The grid calls
 * GetCellCount to learn how many cells there are, GetCellPrefab to get the prefab for each one,
 * and UpdateCell to give the outfit id at a data index to that cell's UIOutfitInfo. MakeVisible
 * turns a template id into a data index by looking up each outfit id in the outfit manager, then
 * jumps the grid to that index. GetOutfitCellByOutfitTemplateId searches only the cells returned
 * by GetActiveCells. Refresh reruns the scroller's Initialize with its own current ids.
 */
using System.Linq;
using Miraren.AdorableGarden.Model;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using UnityEngine;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class FeaturedOutfitScrollerExt
    {
        public static void InitializeData(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller)
        {
        }

        public static void OnPostInitialize(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller)
        {
            scroller.enhancedGrid.ScrollNormalizedPosition = Vector2.zero;
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller)
        {
            // Passes the scroller's own OutfitIds back in, so the grid is rebuilt from the same
            // list.
            scroller.Initialize(game, gameView, scroller.OutfitIds);
        }

        public static void MakeVisible(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller, string outfitTemplateId)
        {
            if ( scroller.OutfitIds == null ) return;
            
            // -1 means "no match" until the loop finds one.
            int dataIndex = -1;

            int numOutfits = scroller.OutfitIds.Count();
            for ( int i = 0; i < numOutfits; ++i )
            {
                string outfitId = scroller.OutfitIds[i];
                // An id the outfit manager cannot resolve gives a null template id, which never
                // equals a non-null outfitTemplateId, so the loop moves on.
                string templateId = game.outfitManager.Get(outfitId)?.templateId;

                if ( templateId == outfitTemplateId )
                {
                    // The first match wins, and later outfits sharing the same template are
                    // ignored.
                    dataIndex = i;
                    break;
                }
            }

            if ( dataIndex < 0 )
            {
                SkyDebug.LogWarning($"[FeaturedOutfitScrollerExt].MakeVisible Outfit not found: {outfitTemplateId}");
                return;
            }
            
            // dataIndex is a position in OutfitIds, which is the same index the grid passes to
            // UpdateCell.
            scroller.enhancedGrid.JumpToMakeDataIndexFullyViewable(dataIndex);
        }

        public static OutfitCell GetOutfitCellByOutfitTemplateId(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller, string templateId)
        {
            foreach ( var enhancedGridCell in scroller.GetActiveCells() )
            {
                OutfitCell outfitCell = enhancedGridCell as OutfitCell;
                var cellTemplateId = outfitCell.TemplateId;
            
                // Returns the first active cell whose template id matches, or null if no active
                // cell matches.
                if ( cellTemplateId == templateId )
                {
                    return outfitCell;
                }
            }
            
            return null;
        }

#region IEnhancedGridCellDelegate
        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller, int dataIndex)
        {
            // These checks only log, and the same prefab is returned either way.
            if ( scroller.OutfitIds == null )
            {
                SkyDebug.LogWarning("[FeaturedOutfitScrollerExt].GetCellPrefab OutfitIds is null!");
            }
            else if ( dataIndex >= scroller.OutfitIds.Count )
            {
                SkyDebug.LogWarning($"[FeaturedOutfitScrollerExt].GetCellPrefab dataIndex {dataIndex} but count is {scroller.OutfitIds.Count}");
            }
            
            return scroller.outfitCellPrefab;
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller, EnhancedGrid grid)
        {
            // A null list counts as zero cells, so the grid shows nothing until ids are set.
            return scroller.OutfitIds?.Count ?? 0;
        }

        public static void UpdateCell(BaseGame game, BaseGameView gameView, FeaturedOutfitScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            var cellBase = cell as EnhancedGridCell;
            UIOutfitInfo outfitInfo = cellBase.GetComponent<UIOutfitInfo>();
            // A cell without a UIOutfitInfo is left untouched. OutfitIds is indexed directly, so
            // dataIndex must be below its Count.
            outfitInfo?.Initialize(game, gameView, scroller.OutfitIds[dataIndex]);
        }
#endregion
    }
}
