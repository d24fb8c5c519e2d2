/*
 * InitializeGarden stores the context, sets the garden dispatch core and the WatchAd hook, then
 * starts GardenGameAIExt. Each frame, OnUpdateGarden runs the Ext update, then every unit's AI on
 * every floor, then a tick at roughly 10 FPS. The public factory and ad methods forward to
 * GardenGameAIExt with the stored context, so they need InitializeGarden to have run first.
 */
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The garden AI's join to GardenGameAIExt: the core dispatcher, the unit factory and ads.
    /// </summary>
    public partial class GardenGameAI
    {
        /// <summary>
        /// Null until InitializeGarden runs, and every forwarding method below reads it.
        /// </summary>
        private GardenLogicContext context;
        /// <summary>
        /// The 10 FPS tick's gathered time.
        /// </summary>
        private float secSince10FPS;
        public bool IsPauseLocked { get; set; }

        /// <summary>
        /// Hides the base property with a typed view. The getter's cast throws InvalidCastException
        /// if the base holds another dispatch core type.
        /// </summary>
        public new AIDispatchCoreGarden aiDispatchCore
        {
            get { return (AIDispatchCoreGarden)base.aiDispatchCore; }
            set { base.aiDispatchCore = value; }
        }

        private void InitializeGarden(GardenLogicContext context)
        {
            // Stored before GardenGameAIExt.Initialize, so ShowAd, once bound to WatchAd, already
            // has a context if it is called during that setup.
            this.context = context;
            aiDispatchCore = new AIDispatchCoreGarden();
            WatchAd = ShowAd;
            GardenGameAIExt.Initialize(context);
        }

        private void OnUpdateGarden(GardenLogicContext context, float deltaTime)
        {
            GardenGameAIExt.OnUpdate(context, deltaTime);
            // Every unit on every floor runs its newest action each frame, as the yard's units do
            // (YardGameAIExt.OnUpdate); ids are copied so actions may add or remove units.
            foreach (Floor floor in context.Game.floorManager.floors.Values)
            {
                foreach (long unitId in new System.Collections.Generic.List<long>(floor.unitsManager.units.Keys))
                {
                    Unit unit = floor.unitsManager.Get(unitId);
                    // Skips ids whose unit was removed by an earlier action in this pass.
                    if (unit != null)
                    {
                        unit.ai.OnUpdate(context, deltaTime, unit);
                    }
                }
            }
            secSince10FPS += deltaTime;
            // Example: frames of 0.04 s reach 0.12 on the third frame, which gets one 10 FPS tick
            // of 0.12 s. A single 0.35 s frame gives one tick of 0.35 s, not three.
            if (secSince10FPS >= 0.1f)
            {
                GardenGameAIExt.OnUpdate10FPS(context, secSince10FPS);
                // The sum is reset to zero rather than reduced by 0.1, because the tick's argument
                // already covered all the time gathered.
                secSince10FPS = 0f;
            }
        }

        public void ShowAd(string adViewContext, System.Action<AdViewState> doneCallback) => GardenGameAIExt.ShowAd(context, adViewContext, doneCallback);
        public void Prestige() => GardenGameAIExt.Prestige(context);
        public void AcceptUnitTransfer(Unit unit) => GardenGameAIExt.AcceptUnitTransfer(context, unit);
        public long CreateNewInvestor() => GardenGameAIExt.CreateNewInvestor(context);
        public long CreateNewGuest(string floorId, string unitTemplateId, string spawnPlacementId, float awakeSecOverride, string defaultAIDispatcherId) => GardenGameAIExt.CreateNewGuest(context, floorId, unitTemplateId, spawnPlacementId, awakeSecOverride, defaultAIDispatcherId);
        public long CreateNewStaff(string floorId, string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewStaff(context, floorId, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        public long CreateNewAvatar(string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewAvatar(context, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        public long CreateNewPet(string petUnitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewPet(context, petUnitTemplateId, spawnPlacementId, defaultAIDispatcherId);
        public long CreateNewBattlePassSpecialGuest(string unitTemplateId, string spawnPlacementId, string defaultAIDispatcherId = null) => GardenGameAIExt.CreateNewBattlePassSpecialGuest(context, unitTemplateId, spawnPlacementId, defaultAIDispatcherId);
    }
}
