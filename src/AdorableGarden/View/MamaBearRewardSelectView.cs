using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Mama Bear's reward pick, following her on screen: free and paid choices; a pick is sent for
    /// her unit.
    /// </summary>
    public partial class MamaBearRewardSelectView : UIOverlay
    {
        public UIPanelFollow panelFollow;
        public UIObjectPool freeViewPool;
        public UIObjectPool costViewPool;
        public long UnitInstanceId;

        public void Initialize(CoreGame game, CoreGameView gameView, long unitInstanceId, Transform followTarget, LootChoice[] choice)
        {
            UnitInstanceId = unitInstanceId;
            MamaBearRewardSelectViewExt.Initialize(game, gameView, this, unitInstanceId, followTarget, choice);
        }
    }
}
