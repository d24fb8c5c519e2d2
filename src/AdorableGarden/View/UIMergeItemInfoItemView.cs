using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIMergeItemInfoItemViewExt holds its logic.
    /// </summary>
    public class UIMergeItemInfoItemView : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView, string templateId, bool isRevealed, bool isSelected = false, bool hasArrow = false, float chance = 0f, bool hasChancesUpIcon = false, bool hasNewItemIcon = false)
        {
            this.game = game;
            this.gameView = gameView;
            UIMergeItemInfoItemViewExt.OnInitialize(game, gameView, this, templateId, isRevealed, isSelected, hasArrow, chance, hasChancesUpIcon, hasNewItemIcon);
        }

    }
}
