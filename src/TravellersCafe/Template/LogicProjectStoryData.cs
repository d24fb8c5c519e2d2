/*
 * Abstract base for story data: the constructor stores the title, unlock requirements, rewards,
 * guest and decor-slot ids and optional preview requirements, then looks up both ids.
 */
using LootData;

namespace Miraren.TravellersCafe.Template
{
    public abstract partial class LogicProjectStoryData : StoryData
    {
        public LogicProjectStoryData(StringParamLoc title, Chest[] unlockReq, Chest[] rewards, string specialGuestId, string decorSlotId, Chest[] previewReq = null)
        {
            // GetType() returns the runtime subclass, so each concrete story gets its own class
            // name as templateId.
            this.templateId = this.GetType().Name;
            this.title = title;
            this.unlockReq = unlockReq;
            this.rewards = rewards;
            this.specialGuestId = specialGuestId;
            this.decorSlotId = decorSlotId;
            this.previewReq = previewReq;
            UnitData unitData = UnitData.GetUnitById(specialGuestId);
            DecorSlotData decorSlot = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);

            // Logs only when neither id resolves, and construction still completes.
            if (unitData == null && decorSlot == null)
            {
                SkyDebug.Log($"[StoryData] Constructor specialGuestId: {specialGuestId} decorSlotId: {decorSlotId}");
                SkyDebug.LogError($"[StoryData] Constructor failed to find valid unitData or decorSlot");
            }
        }
    }
}
