using DG.Tweening;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGridViewExt holds its logic.
    /// </summary>
    public class UITowerGridView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, EventMediator mediator, Vector2Int towerSize)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerGridViewExt.Initialize(game, gameView, this, gameView, mediator, towerSize);
        }

        public void Refresh() => UITowerGridViewExt.Refresh(game, gameView, this, gameView);
        public void OnUnload() => UITowerGridViewExt.OnUnload(game, gameView, this, gameView);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => UITowerGridViewExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UITowerGridViewExt.GetCellCount(game, gameView, this, grid);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UITowerGridViewExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
