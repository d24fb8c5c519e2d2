using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.View
{
    public partial class UIResource
    {
        public LootData.Chest Chest { get; private set; }
        CoreGame game;
        CoreGameView gameView;

        /// <summary>
        /// Shows a chest's resource and amount (a cost, an ad ...).
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            Chest = chest;
            this.game = game;
            this.gameView = gameView;
            Refresh();
        }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null)
        {
            Initialize(game, gameView, chest);
        }

        /// <summary>
        /// Shows the chest again, after its amount changed; its info parts (icon, count, ad cost) show it too.
        /// </summary>
        public void Refresh()
        {
            if (Chest == null)
            {
                return;
            }
            SetResource(Chest.specType);
            SetCount(Chest.dropCount.RoundToLong());
            info.Find<UIResourceInfoIcon>()?.SetResource(game, Chest.specType, count, Chest);
            info.Find<UIResourceInfoCount>()?.SetResource(game, Chest.specType, count, Chest);
            info.Find<UIResourceInfoAds>()?.SetResource(game, gameView, Chest.specType, Chest);
        }
    }
}
