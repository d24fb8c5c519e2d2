/*
 * Answers questions about staff skins from template data and game state. GetBaseSkinForStaff finds
 * a staff member's Basic-rarity skin id. IsCanUpgradeSkin walks the configured staff ids and skips
 * staff the game's staff manager does not return. For each remaining staff member, it asks
 * IsCanUpgradeSkinForStaff whether any levelable skin can be unlocked or upgraded, and stops at
 * the first yes.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using System.Collections.Generic;

namespace Miraren.Util
{
    public static class StaffUtil
    {
        /// <summary>
        /// Returns the first Basic skin in list order, or null when there is no skin list or no
        /// Basic skin.
        /// </summary>
        public static string GetBaseSkinForStaff(string staffTemplateId)
        {
            List<SkinData> skins = SkinData.GetSkinsByStaffId(staffTemplateId);
            if (skins == null)
            {
                return null;
            }
            foreach (SkinData skin in skins)
            {
                if (skin.rarity == SkinData.Rarity.Basic)
                {
                    return skin.templateId;
                }
            }
            return null;
        }


        public static bool IsCanUpgradeSkinForStaff(CoreGame game, string staffTemplateId)
        {
            UnitData unitData = UnitData.GetUnitById(staffTemplateId);

            // Skins are looked up by the unit data's templateId, so the staff id must resolve to a
            // StaffUnitData.
            List<SkinData> skins = SkinData.GetSkinsByStaffId((unitData as StaffUnitData).templateId);
            if (skins == null)
            {
                return false;
            }
            foreach (SkinData skinItem in skins)
            {
                // Skins that cannot level are ignored for both the unlock check and the upgrade
                // check.
                if (!skinItem.isCanLevel)
                {
                    continue;
                }
                game.CountSkinShards(skinItem.templateId);
                if (game.IsCanUnlockSkin(skinItem.templateId) || game.IsCanUpgradeSkin(skinItem.templateId))
                {
                    return true;
                }
            }
            return false;
        }
        public static bool IsCanUpgradeSkin(CoreGame game)
        {
            string[] staffIds = CoreGameSettings.GetSettings().staffTemplateIds;
            bool ret = false;
            // The !ret condition ends the loop at the first staff member that returns true.
            for (int i = 0; !ret && i < staffIds.Length; i++)
            {
                string staffId = staffIds[i];
                var staffUnitData = game.staffManager.Get(staffId);
                if (staffUnitData == null)
                {
                    continue;
                }
                ret = IsCanUpgradeSkinForStaff(game, staffId);
            }
            return ret;
        }
    }
}
