using Miraren.AdorableGarden.Model;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Chest opening page for the battle pass unlock: its name by tier and its description
    /// (UIChestOpeningItemPageBattlePassExt).
    /// </summary>
    public class UIChestOpeningItemPageBattlePass : UIChestOpeningItemPage
    {
        public TMP_Text nameText;
        public TMP_Text descText;

        protected override void OnInitialize(BaseGame game, BaseGameView gameView) => UIChestOpeningItemPageBattlePassExt.OnInitialize(game, gameView, this);
    }
}
