using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    public partial class UIHouseDecorFilterDropdownView
    {
        /// <summary>
        /// The filter view's form: it opens the dropdown with its own game and view.
        /// </summary>
        public UIHouseDecorFilterDropdownScroller OpenDropdown(HouseGame game, HouseGameView gameView, object filterParent) => UIHouseDecorFilterDropdownViewExt.OpenDropdown(game, gameView, this, filterParent);
    }
}
