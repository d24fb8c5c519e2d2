using System.Collections.Generic;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.UI.MetaUI
{
    /// <summary>
    /// UIChest as a chest handler: the options-taking Initialize/SetChest of costs, rewards and
    /// featured items, and Unload when the view is put away.
    /// </summary>
    public partial class UIChest : IChestHandler
    {
        public Dictionary<string, object> Options { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options)
        {
            Options = options;
            Initialize(game, gameView, chest);
        }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options = null) =>
            Initialize(game, gameView, chest, options);

        public void Unload()
        {
            Options = null;
            Chest = null;
        }
    }
}
