using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public partial class UIChallengeDesignView
    {
        /// <summary>
        /// Binds the view to the house category it designs in, then runs the Ext's initialize.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory)
        {
            HouseCategory = houseCategory;
            Initialize(game, gameView);
            OnInitialize(game, gameView);
        }

        /// <summary>
        /// Shows or hides the design view's widgets as its house view's display changes.
        /// </summary>
        public void UpdateDisplay(bool isDisplay) => OnDisplayChanged(isDisplay);

        /// <summary>
        /// The pool of required decor tags shown by the requirements part of the view's info panel.
        /// </summary>
        public UIObjectPool requireDecorPool => challengeInfo?.Find<UIChallengeInfoRequirements>()?.requireDecorPool;
    }
}
