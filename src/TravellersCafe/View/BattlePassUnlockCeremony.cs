using Miraren.TravellersCafe.Core;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The ceremony shown when a battle pass tier is unlocked.
    /// </summary>
    public class BattlePassUnlockCeremony : UIOverlay
    {
        public bool IsElite { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, bool isElite)
        {
            IsElite = isElite;
        }

        public override void OnClose() => RunOnCloseOneTimeCallbacks();
    }
}
