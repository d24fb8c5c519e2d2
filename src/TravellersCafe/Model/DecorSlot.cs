using System;
using System.Collections.Generic;
using LootData;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A place in a room where a decor (table, tent, oven ...) is built; it keeps the decor built there, the unit
    /// using it, its busy state and a small key/value store for the features that use it.
    /// </summary>
    public partial class DecorSlot : TemplateObject, Util.IDataStore
    {
        public string curDecorId;
        public List<string> unlockedDecorIds = new List<string>();
        public DateTimeOffset lastActivateAt;
        public Unit childUnit { get; private set; }
        public DecorSlotState decorSlotState { get; private set; }

        Dictionary<string, object> dataStore = new Dictionary<string, object>();
        CoreGame game;

        public DecorSlot(CoreGame game, DecorSlotData decorSlotData)
        {
            this.game = game;
            templateId = decorSlotData.templateId;
        }

        public override string GetInstanceId()
        {
            return templateId;
        }

        public DecorSlotData GetDecorSlotData()
        {
            return DecorSlotData.GetDecorSlotByTemplateId(templateId);
        }

        /// <summary>
        /// Where the slot stands in its room: its first placement point.
        /// </summary>
        public override UnityEngine.Vector2 GetPos(CoreGame game)
        {
            return GetDecorSlotData().placements[0].pos;
        }

        public T GetDataStoreValue<T>(string key, T defaultValue)
        {
            if (!dataStore.TryGetValue(key, out object value) || value == null)
            {
                return defaultValue;
            }
            if (value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetDataStoreValue<T>(string key, T value)
        {
            dataStore[key] = value;
        }

        /// <summary>
        /// Builds (unlocks) a decor here and makes it the one shown.
        /// </summary>
        public void UnlockDecor(string decorId)
        {
            if (!unlockedDecorIds.Contains(decorId))
            {
                unlockedDecorIds.Add(decorId);
                game.partialPerkCache.Clear();
            }
            curDecorId = decorId;
        }

        public bool IsUnlocked(string decorId)
        {
            return unlockedDecorIds.Contains(decorId);
        }

        /// <summary>
        /// Decors built here that are the player's (not the placeholder ones).
        /// </summary>
        public int CountNumPlayerDecorsUnlocked()
        {
            int count = 0;
            foreach (string decorId in unlockedDecorIds)
            {
                DecorData decor = DecorData.GetDecorById(decorId);
                if (decor != null && decor.isForPlayer)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The perks of that kind that the decors built here give together.
        /// </summary>
        /// <summary>
        /// The perks of that kind the built decors here give; with a dropType, only those for it (a recipe, a
        /// token ...).
        /// </summary>
        public SkyNum CountPerkValue(SpecType specType, string dropType = null)
        {
            SkyNum total = SkyNum.Zero;
            foreach (string decorId in unlockedDecorIds)
            {
                DecorData decor = DecorData.GetDecorById(decorId);
                if (decor == null)
                {
                    continue;
                }
                foreach (Chest perk in decor.perks)
                {
                    if (perk.specType == specType && (dropType == null || perk.dropType == dropType))
                    {
                        total += perk.dropCount;
                    }
                }
            }
            return total;
        }

        public bool IsHasPlayerDecorUnlocked()
        {
            return CountNumPlayerDecorsUnlocked() > 0;
        }

        public void SetChildUnit(Unit unit)
        {
            if (childUnit == unit)
            {
                return;
            }
            childUnit = unit;
            game.ModelEventDecorSlotChildUpdated?.Invoke(EventDataPool.instance.GetModelEventDecorSlotChildUpdatedData(this, unit));
        }

        public void SetDecorSlotState(DecorSlotState newState)
        {
            DecorSlotState oldState = decorSlotState;
            decorSlotState = newState;
            game.ModelEventDecorSlotStateChanged?.Invoke(EventDataPool.instance.GetModelEventDecorSlotStateChangedData(templateId, oldState, newState));
        }
    }
}
