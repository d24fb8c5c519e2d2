using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemInfoButtonExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoButton : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnButtonClick() => UIMergeItemInfoButtonExt.OnButtonClick(game, gameView, this);
    }
}
