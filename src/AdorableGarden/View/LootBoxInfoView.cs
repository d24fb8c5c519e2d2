using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootBoxInfoView; LootBoxInfoViewExt holds its logic.
    /// </summary>
    public class LootBoxInfoView : UIOverlay
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string lootboxTemplateId)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxInfoViewExt.Initialize(game, gameView, this, lootboxTemplateId);
        }
    }
}
