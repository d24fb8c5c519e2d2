using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseView
    {
        /// <summary>
        /// The house sub view's entry: the panel serves one house category.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory)
        {
            HouseCategory = houseCategory;
            Initialize(game, gameView);
            OnInitialize(game, gameView);
        }

        /// <summary>
        /// The category's own setup (ours, challenge, request); a view with none has nothing to set up.
        /// </summary>
        public virtual void OnInitialize(HouseGame game, HouseGameView gameView) { }

        /// <summary>
        /// The quarter-second update of the current category's panel; a view with nothing timed
        /// of its own has nothing to do.
        /// </summary>
        public virtual void OnUpdateFourFPS() { }
    }
}
