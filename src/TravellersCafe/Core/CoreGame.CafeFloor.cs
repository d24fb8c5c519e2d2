using System;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The cafe floor's and sanctuary's part of the model: staff, fairies, skins, guests, pets, recipes, breads
    /// and the barn, and the model events they raise.
    /// </summary>
    public partial class CoreGame
    {
        public Action<ModelEventStaffUnlockedData> ModelEventStaffUnlocked;
        public Action<ModelEventStaffGainedXPData> ModelEventStaffGainedXP;
        public Action<ModelEventPlayerUsedStaffData> ModelEventPlayerUsedStaff;
        public Action<ModelEventSkinEquippedData> ModelEventSkinEquipped;
        public Action<ModelEventFairyEggHatchedData> ModelEventFairyEggHatched;
        public Action<ModelEventGuestQueuedData> ModelEventGuestQueued;
        public Action<ModelEventGuestServedData> ModelEventGuestServed;
        public Action<ModelEventNewGuestServedData> ModelEventNewGuestServed;
        public Action<ModelEventRecipeUnlockedData> ModelEventRecipeUnlocked;

        public StaffManager staffManager = new StaffManager();
        public FairyManager fairyManager = new FairyManager();
        public SkinsManager skinsManager = new SkinsManager();
        public GuestsManager guestsManager = new GuestsManager();
        public PetManager petManager = new PetManager();

        List<Bread> breads = new List<Bread>();
        List<string> unlockedRecipeIds = new List<string>();

        /// <summary>
        /// Hires staffId at level 1, wearing its base skin, and tells the AI, which walks it to its post (with its unlock scene when the
        /// player hired it). A hire the player pays for takes the staff's unlock cost. Hiring twice does nothing.
        /// </summary>
        public Staff UnlockStaff(string staffId, bool isTriggeredByPlayer = false, bool isConsumeCost = false)
        {
            if (staffManager.Get(staffId) != null)
            {
                return staffManager.Get(staffId);
            }
            StaffUnitData staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
            if (isConsumeCost && staffData?.unlockCost != null)
            {
                ModifyResourceCount(staffData.unlockCost.specType, -staffData.unlockCost.dropCount.RoundToLong());
            }
            Staff staff = staffManager.Add(staffId);
            staff.SetSkin(Miraren.Util.StaffUtil.GetBaseSkinForStaff(staffId));
            var data = new ModelEventStaffUnlockedData { staff = staff, isTriggeredByPlayer = isTriggeredByPlayer };
            ModelEventStaffUnlocked?.Invoke(data);
            return staff;
        }

        /// <summary>
        /// Works out the level that xp plus addHearts reaches from lvl (each level needs the settings' xp to
        /// the next level, and the level stops at the max); extraHearts are the hearts left towards the next one.
        /// </summary>
        public void CalculateNewStaffLvl(int xp, int lvl, int addHearts, out int extraHearts, out int newLvl)
        {
            CoreGameSettings settings = CoreGameSettings.GetSettings();
            extraHearts = xp + addHearts;
            newLvl = lvl;
            while (newLvl < settings.maxUnitLvl && extraHearts >= settings.GetUnitXpToNextLevel(newLvl - 1))
            {
                extraHearts -= settings.GetUnitXpToNextLevel(newLvl - 1);
                newLvl++;
            }
        }

        /// <summary>
        /// Feeds xp (one per bread heart) to the staff, levelling it up as far as it reaches.
        /// </summary>
        public void GiveStaffXP(string staffId, int xp)
        {
            Staff staff = staffManager.Get(staffId);
            int oldLvl = staff.lvl;
            CalculateNewStaffLvl(staff.xp, staff.lvl, xp, out int extraHearts, out int newLvl);
            staff.xp = extraHearts;
            staff.lvl = newLvl;
            ModelEventStaffGainedXP?.Invoke(new ModelEventStaffGainedXPData { staffTemplateId = staffId, oldLvl = oldLvl, newLvl = newLvl });
        }

        /// <summary>
        /// What the staff gives of specType (of dropType too, when given) at its level, with the bonus of the
        /// skin it wears; nothing when it is not hired.
        /// </summary>
        public SkyNum CountStaffBonus(string staffId, SpecType specType, string dropType = null)
        {
            Staff staff = staffManager.Get(staffId);
            StaffUnitData staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
            SkyNum total = SkyNum.Zero;
            if (staff == null || staffData == null)
            {
                return total;
            }
            var bonuses = new List<LootData.Chest>(staffData.GetBonusAtLvl(staff.lvl));
            Skin skin = skinsManager.GetSkin(staff.skinId);
            LootData.Chest skinBonus = skin == null ? null : SkinData.GetSkinDataById(skin.skinId)?.GetBonus(skin.lvl);
            if (skinBonus != null)
            {
                bonuses.Add(skinBonus);
            }
            foreach (LootData.Chest bonus in bonuses)
            {
                if (bonus.specType == specType && (dropType == null || bonus.dropType == dropType))
                {
                    total += bonus.dropCount;
                }
            }
            return total;
        }

        public bool IsGuestUnlocked(string guestTemplateId)
        {
            UnitData data = UnitData.GetUnitById(guestTemplateId);
            return data != null && guestsManager.IsUnlocked(data.guestIndex);
        }

        /// <summary>
        /// The guest got its dish; a guest served for the first time is new.
        /// </summary>
        public void ServedGuest(Unit unit)
        {
            bool isNew = !IsGuestUnlocked(unit.templateId);
            ModelEventGuestServed?.Invoke(new ModelEventGuestServedData { unit = unit, isNew = isNew });
        }

        public bool IsRecipeUnlocked(string recipeId)
        {
            return unlockedRecipeIds.Contains(recipeId);
        }

        public void UnlockRecipe(string recipeId)
        {
            if (IsRecipeUnlocked(recipeId))
            {
                return;
            }
            unlockedRecipeIds.Add(recipeId);
            ModelEventRecipeUnlocked?.Invoke(new ModelEventRecipeUnlockedData { recipeId = recipeId });
        }

        public int CountBreads()
        {
            return breads.Count;
        }

        public Bread GetBreadByIndex(int index)
        {
            return breads[index];
        }

        public void AddBread(Bread bread)
        {
            breads.Add(bread);
            ModelEventBreadAdded?.Invoke(EventDataPool.instance.GetModelEventBreadAddedData(bread));
        }

        /// <summary>
        /// Takes the bread at index; its id must match breadId.
        /// </summary>
        public void ConsumeBread(int index, string breadId)
        {
            if (breads[index].breadId != breadId)
            {
                throw new UnityException("[CoreGame].ConsumeBread bread mismatch at " + index + ": " + breadId);
            }
            breads.RemoveAt(index);
            ModelEventBreadConsumed?.Invoke(EventDataPool.instance.GetModelEventBreadConsumedData(breadId));
        }

    }
}
