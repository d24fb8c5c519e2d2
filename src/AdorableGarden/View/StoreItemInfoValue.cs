using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The offer's discount value (StoreItemInfoValueExt).
    /// </summary>
    public class StoreItemInfoValue : StoreItemInfo
    {
        public TMP_Text valueText;

        protected override void OnInitialize() => StoreItemInfoValueExt.OnInitialize(game, gameView, this);
    }
}
