using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using Miraren.View;
using Miraren;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemInfoLootbox; StoreItemInfoLootboxExt holds its logic.
    /// </summary>
    public class StoreItemInfoLootbox : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void OnInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemInfoLootboxExt.OnInitialize(game, gameView, this);
        }

        public void OnUpdateFourFPS() => StoreItemInfoLootboxExt.OnUpdateFourFPS(game, gameView, this);

        public void OnInfoButtonClick() => StoreItemInfoLootboxExt.OnInfoButtonClick(game, gameView, this);
    }
}
