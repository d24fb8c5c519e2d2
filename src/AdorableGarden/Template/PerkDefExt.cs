/*
 * Every lookup here returns null: both switches have only a default branch and the icon getter
 * returns null outright. The switches still dereference perkDef.perk.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;


namespace Miraren.AdorableGarden.Template
{
    public static class PerkDefExt
    {
        public static StringParamLoc GetName(PerkDef perkDef)
        {
            switch (perkDef.perk.specType)
            {
                default: return null;
            }
        }

        public static StringParamLoc GetDescription(PerkDef perkDef)
        {
            switch (perkDef.perk.specType)
            {
                default: return null;
            }
        }

        public static SkyAssetPrefab GetIconPrefab(PerkDef perkDef)
        {
            return null;
        }
    }
}
