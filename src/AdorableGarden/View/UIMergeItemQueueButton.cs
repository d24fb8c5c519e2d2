using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemQueueButtonExt holds its logic.
    /// </summary>
    public class UIMergeItemQueueButton : MonoBehaviour
    {
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemQueueButtonExt.Initialize(game, gameView, this);
        }

        public void OnButtonClick() => UIMergeItemQueueButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventMergeQueueUpdated(ModelEventMergeQueueUpdatedData eventData) => UIMergeItemQueueButtonExt.OnModelEventMergeQueueUpdated(game, gameView, this, eventData);
    }
}
