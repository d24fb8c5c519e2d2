using System.Collections.Generic;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's battle pass: its season, points, premium level, last claimed tiers (-1 for
    /// none) and tasks. With isActiveOnly the getters read nothing (0 or -1) once the season has
    /// ended, so only the expired-season claim reads the stored values.
    /// </summary>
    public class BattlePassManager
    {
        public string battlePassId;
        public int points;
        public int premiumLvl;
        public int freeClaimed = -1;
        public int premClaimed = -1;
        public bool isEliteClaimed;
        public bool wasEventOpened;
        public long taskGeneratedAt;
        public List<BPTask> tasks;

        private bool IsSeasonActive()
        {
            return BattlePassDef.GetById(battlePassId)?.IsActive() ?? false;
        }

        public int GetBattlePassPoints(bool isActiveOnly = true)
        {
            return isActiveOnly && !IsSeasonActive() ? 0 : points;
        }

        public int GetPremiumLvl(bool isActiveOnly = true)
        {
            return isActiveOnly && !IsSeasonActive() ? 0 : premiumLvl;
        }

        public int GetFreeClaimed(bool isActiveOnly = true)
        {
            return isActiveOnly && !IsSeasonActive() ? -1 : freeClaimed;
        }

        public int GetPremClaimed(bool isActiveOnly = true)
        {
            return isActiveOnly && !IsSeasonActive() ? -1 : premClaimed;
        }
    }
}
