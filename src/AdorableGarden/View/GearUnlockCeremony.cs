using Miraren.AdorableGarden.Model;
using Miraren.UI.MetaUI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A full-screen overlay celebrating the gear a blueprint was crafted into.
    /// </summary>
    public class GearUnlockCeremony : UIOverlay
    {
        public GardenGame Game { get; private set; }
        public GardenGameView GameView { get; private set; }
        public long GearGid { get; private set; }

        /// <summary>
        /// The crafted gear; null when the garden holds no gear with this gid.
        /// </summary>
        public Gear Gear => Game?.gearManager.GetGear(GearGid);

        public void Initialize(GardenGame game, GardenGameView gameView, long gearGid)
        {
            Game = game;
            GameView = gameView;
            GearGid = gearGid;
        }
    }
}
