/*
 * A full-screen overlay that stores the game, the view and the drop type of what was unlocked,
 * with one subclass for each kind of unlock.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A full-screen overlay celebrating a newly unlocked staff, pet, decor or skin.
    /// </summary>
    public class UnlockCeremony : UIOverlay
    {
        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }
        public LootData.Chest Chest { get; private set; }
        public string DropType { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, LootData.Chest chest)
        {
            // The chest overload sets the rest through the drop-type overload, then keeps the
            // chest. A null chest throws at chest.dropType, and the drop-type overload alone
            // leaves Chest as it was.
            Initialize(game, gameView, chest.dropType);
            Chest = chest;
        }

        public void Initialize(CoreGame game, CoreGameView gameView, string dropType)
        {
            Game = game;
            GameView = gameView;
            DropType = dropType;
        }
    }

    public class UnitUnlockCeremony : UnlockCeremony
    {
    }

    public class DecorUnlockCeremony : UnlockCeremony
    {
    }

    public class SkinUnlockCeremony : UnlockCeremony
    {
    }
}
