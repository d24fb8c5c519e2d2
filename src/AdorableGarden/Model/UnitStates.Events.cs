namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The festival guest's cookie-cracker game, with its board.
    /// </summary>
    public class UnitStateFestCookieCracker : UnitStateFestMiniGame
    {
        public CookieCrackerMap map;
    }

    /// <summary>
    /// The pet trainer's tower game, with its run.
    /// </summary>
    public class UnitStatePetTrainerTower : UnitStatePetTrainer
    {
        public PetTowerData towerData;

        public UnitStatePetTrainerTower(PetTowerData towerData)
        {
            this.towerData = towerData;
        }
    }
}
