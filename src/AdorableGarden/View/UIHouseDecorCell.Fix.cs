/*
 * Adds an UpdateAlert overload that takes BaseGame and BaseGameView as arguments, for callers that
 * hold only the base types, and forwards to UIHouseDecorCellExt.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseDecorCell
    {
        public void UpdateAlert(BaseGame game, BaseGameView gameView) => UIHouseDecorCellExt.UpdateAlert(game, gameView, this);
    }
}
