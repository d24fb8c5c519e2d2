using System;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The last cell of a decor list: a tap asks for more decor of the list's type (the scroller
    /// opens the store or the get-more flow).
    /// </summary>
    public partial class UIHouseDecorGetMoreCell : EnhancedGridCell
    {
        public Action<HouseDecorType> onClick;
        public HouseDecorType DecorType { get; set; }

        public void Initialize(HouseGame game, HouseGameView gameView, HouseDecorType decorType)
        {
            DecorType = decorType;
        }

        /// <summary>
        /// The cell's button: tells the scroller which decor type to get more of.
        /// </summary>
        public void OnClick()
        {
            onClick?.Invoke(DecorType);
        }
    }
}
