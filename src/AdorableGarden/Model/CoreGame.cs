/*
 * Holds the state of one scene on top of BaseGame: room, crops, tables, units, items, garden
 * resources, perks and mailbox. It also routes resource changes to the store that owns them.
 * ModifyResourceCount asks GetResourceManager which ResourceManager owns a SpecType. Garden
 * currencies go to this scene's own store, and every other kind falls back to BaseGame. It then
 * writes the clamped, rounded balance and raises the resource event with the values before and
 * after. Unit lookups are answered by this scene's unitsManager, so a BaseGame reference reaches
 * the scene's units.
 */
using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A game scene with a room, crops, tables and units (garden or house).
    /// </summary>
    public partial class CoreGame : BaseGame
    {
        public Room room = new Room();
        public int gardenLvl;
        public CropManager cropManager = new CropManager();
        public TableManager tableManager = new TableManager();
        public UnitsManager unitsManager = new UnitsManager();
        public ItemsManager itemsManager = new ItemsManager();
        public ResourceManager gardenResourceManager = new ResourceManager();
        public PerksManager gardenPerksManager = new PerksManager();
        public MailboxManager mailboxManager = new MailboxManager();

        public Action<ModelEventCropUnlockedData> ModelEventCropUnlocked;
        public Action<ModelEventCropSlotUnlockedData> ModelEventCropSlotUnlocked;
        public Action<ModelEventCropLevelUpData> ModelEventCropLevelUp;
        public Action<ModelEventTableUnlockedData> ModelEventTableUnlocked;
        public Action<ModelEventStaffUnlockedData> ModelEventStaffUnlocked;
        public Action<CropSlot> ModelEventCropSlotStateChanged;

        /// <summary>
        /// Adds delta (negative to spend) to a garden, meta or merge resource. The balance never
        /// goes below zero and is rounded below 1000; the event carries the requested delta.
        /// </summary>
        public void ModifyResourceCount(SpecType specType, IdleNum delta, AnalyticsSource src = AnalyticsSource.NONE, string secondaryContext = null)
        {
            // Passes a null fromObjs, so the event carries no source objects.
            ModifyResourceCount(specType, delta, src, secondaryContext, null);
        }

        /// <summary>
        /// As above, with fromObjs the objects the change came from, carried on the event.
        /// </summary>
        public void ModifyResourceCount(SpecType specType, IdleNum delta, AnalyticsSource src, string secondaryContext, TemplateObject[] fromObjs)
        {
            // A kind that no manager claims throws before any balance is touched.
            ResourceManager resourceManager = GetResourceManager(specType);
            if (resourceManager == null)
            {
                throw new UnityException("[CoreGame].ModifyResourceCount Unsupported type: " + specType);
            }
            // The old value is read before the write so the event can report both sides.
            IdleNum prevValue = resourceManager.Get(specType);
            IdleNum newValue = prevValue + delta;
            // The balance is clamped to zero before rounding. With 120 owned and a delta of -200,
            // newValue is -80 and the stored balance becomes zero, while the event still reports
            // the requested delta of -200.
            resourceManager.resources[specType] = (newValue <= IdleNum.zero ? IdleNum.zero : newValue).RoundBelow1K();
            // The new value is read back through Get instead of using newValue, so the event shows
            // the stored amount after clamping and rounding.
            OnModelEventResourceUpdated(EventDataPool.instance.GetModelEventResourceUpdatedData(specType, prevValue,
                resourceManager.Get(specType), delta, fromObjs, src, secondaryContext));
        }

        public override ResourceManager GetResourceManager(SpecType specType)
        {
            // The bounds are strict: the two marker values are not garden currencies themselves,
            // only the kinds whose values lie between them.
            if (specType > SpecType.GARDEN_CURRENCY_FIRST && specType < SpecType.GARDEN_CURRENCY_LAST)
            {
                return gardenResourceManager;
            }
            // Meta, merge and other kinds are left to BaseGame. A null from it makes
            // ModifyResourceCount throw.
            return base.GetResourceManager(specType);
        }

        public override Unit GetUnit(long instanceId)
        {
            return unitsManager.Get(instanceId);
        }

        public override long GetUnitIdByTemplateId(string templateId)
        {
            return unitsManager.GetByTemplateId(templateId);
        }

        public override UnitsManager GetUnitsManager()
        {
            return unitsManager;
        }

        /// <summary>
        /// Lets other code raise the crop-slot event through the model; with no subscribers nothing
        /// happens.
        /// </summary>
        public void OnModelEventCropSlotStateChanged(CropSlot cropSlot)
        {
            ModelEventCropSlotStateChanged?.Invoke(cropSlot);
        }
    }
}
