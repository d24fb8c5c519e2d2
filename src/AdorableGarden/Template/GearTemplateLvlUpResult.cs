using Miraren.Numeric;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The level-up preview's form of GearTemplate.CalcLvlUpResult: the level and the xp the gear
    /// ends at, not the levels gained.
    /// </summary>
    public static class GearTemplateLvlUpResult
    {
        public static void CalcLvlUpResult(this GearTemplate template, int lvl, IdleNum xp, IdleNum xpToAdd, out int resultLvl, out IdleNum resultXp)
        {
            int lvlUps = 0;
            IdleNum overflow = IdleNum.zero;
            template.CalcLvlUpResult(lvl, xp, xpToAdd, ref lvlUps, ref overflow);
            resultLvl = lvl + lvlUps;
            resultXp = overflow;
        }
    }
}
