using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UITowerGridBoxViewExt holds its logic.
    /// </summary>
    public class UITowerGridBoxView : MonoBehaviour
    {
        BaseGame game;
        UITowerGameView gameView;

        public void Initialize(BaseGame game, UITowerGameView gameView, EventsData.EventMediator mediator, Vector2Int coord, bool isFancy, bool isRevealed)
        {
            this.game = game;
            this.gameView = gameView;
            UITowerGridBoxViewExt.Initialize(game, gameView, gameView, this, mediator, coord, isFancy, isRevealed);
        }

        public void InitializeLoot(PetTowerGridItemData data) => UITowerGridBoxViewExt.InitializeLoot(game, gameView, gameView, this, data);
        public void Refresh() => UITowerGridBoxViewExt.Refresh(game, gameView, gameView, this);
        public void OnButtonClick() => UITowerGridBoxViewExt.OnButtonClick(game, gameView, gameView, this);
        public void SetVisible(bool isVisible) => UITowerGridBoxViewExt.SetVisible(game, gameView, gameView, this, isVisible);
    }
}
