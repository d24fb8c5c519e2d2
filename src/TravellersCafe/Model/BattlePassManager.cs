using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's battle pass: the season joined, its points, the premium level bought (0 none, 1 premium,
    /// 2 elite) and the last free and premium tiers claimed (-1 none). With isActiveOnly, a season that is not
    /// running counts as nothing earned, bought or claimed.
    /// </summary>
    public class BattlePassManager
    {
        public string battlePassId;
        public int battlePassPoints;
        public int premiumLvl;
        public int freeClaimed = -1;
        public int premClaimed = -1;
        public bool isEliteClaimed;

        bool IsSeasonActive(bool isActiveOnly)
        {
            return !isActiveOnly || BattlePassSeasonData.GetById(battlePassId)?.IsActive() == true;
        }

        public int GetBattlePassPoints(bool isActiveOnly = true)
        {
            return IsSeasonActive(isActiveOnly) ? battlePassPoints : 0;
        }

        public int GetPremiumLvl(bool isActiveOnly = true)
        {
            return IsSeasonActive(isActiveOnly) ? premiumLvl : 0;
        }

        public int GetFreeClaimed(bool isActiveOnly = true)
        {
            return IsSeasonActive(isActiveOnly) ? freeClaimed : -1;
        }

        public int GetPremClaimed(bool isActiveOnly = true)
        {
            return IsSeasonActive(isActiveOnly) ? premClaimed : -1;
        }
    }
}
