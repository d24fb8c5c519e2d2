/*
 * Opens the item info view for the button's template id, passing the game and view cast to their
 * house types.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public class UIMergeItemInfoButtonExt
    {
        public static void OnButtonClick(BaseGame game, BaseGameView gameView, UIMergeItemInfoButton button)
        {
            ViewMergeUtil.OpenInfoView(game as HouseGame, gameView as HouseGameView, button.TemplateId);
        }
    }
}
