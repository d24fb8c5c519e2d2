using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One recipe of the cafe menu, with the button that learns it.
    /// </summary>
    public partial class CafeMenuRecipeView : UIOverlay
    {
        public string recipeId;
        public UIButton learnButton;

        CoreGameView gameView;

        public void Initialize(CoreGameView gameView, string recipeId)
        {
            this.gameView = gameView;
            this.recipeId = recipeId;
        }
    }
}
