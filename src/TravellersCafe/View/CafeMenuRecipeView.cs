using Miraren.UI;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One recipe of the cafe menu, with the button that learns it.
    /// </summary>
    public class CafeMenuRecipeView : UIOverlay
    {
        public string recipeId;
        public UIButton learnButton;
    }
}
