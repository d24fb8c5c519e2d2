using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.View
{
    public partial class GuidedTaskButtonView
    {
        /// <summary>
        /// The HUD sets its buttons up with the view first.
        /// </summary>
        public void Initialize(CoreGameView gameView, CoreGame game, GuidedTask guidedTask) => Initialize(game, gameView, guidedTask);
    }
}
