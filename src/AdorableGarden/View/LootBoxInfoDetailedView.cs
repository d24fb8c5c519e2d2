using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootBoxInfoDetailedView; LootBoxInfoDetailedViewExt holds its logic.
    /// </summary>
    public class LootBoxInfoDetailedView : UIOverlay
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string lootboxTemplateId)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxInfoDetailedViewExt.Initialize(game, gameView, this, lootboxTemplateId);
        }
    }
}
