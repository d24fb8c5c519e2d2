/*
 * Runs the house AI. Initialize stores the house context, creates the dispatch core and registers
 * six sub controllers before HouseGameAIExt sets up the house. Each OnUpdate then ticks the
 * extension and the sub controllers, and about ten times a second it also ticks the dispatch core.
 * The request, decor and pet calls forward the stored context to HouseGameAIExt, so Initialize
 * must run before any of them.
 */
using System;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// The house AI's join to HouseGameAIExt: its start and tick, house requests, decor and pet
    /// placement.
    /// </summary>
    public partial class HouseGameAI
    {
        /// <summary>
        /// Set only by Initialize; every later call passes it on, so any call made earlier forwards
        /// null.
        /// </summary>
        private HouseLogicContext context;
        /// <summary>
        /// The 10 FPS tick's gathered time.
        /// </summary>
        private float secSince10FPS;

        /// <summary>
        /// The six sub controllers are registered in the order they are added, and
        /// HouseGameAIExt.Initialize runs only after all of them are in place.
        /// </summary>
        public void Initialize(HouseLogicContext context)
        {
            this.context = context;
            aiDispatchCore = new AIDispatchCoreHouse();
            AddAISubController(context, new CatalogHouseAISubController());
            AddAISubController(context, new ChallengeHouseAISubController());
            AddAISubController(context, new DailyDecorShopHouseAISubController());
            AddAISubController(context, new FestivalHouseAISubController());
            AddAISubController(context, new LiveEventHouseAISubController());
            AddAISubController(context, new MergeHouseAISubController());
            HouseGameAIExt.Initialize(context);
        }

        public void FirstUpdate() => HouseGameAIExt.FirstUpdate(context);

        public void OnUpdate(float deltaTime)
        {
            // The frame is counted before any tick work, so the count includes the frame now being
            // run.
            updateFrames++;
            HouseGameAIExt.OnUpdate(context, deltaTime);
            // The false flag is passed unchanged to the base class's sub controller update.
            OnUpdateAISubControllers(deltaTime, false);
            secSince10FPS += deltaTime;
            // With a steady deltaTime of 0.03 the sum goes 0.03, 0.06, 0.09, 0.12, so the core
            // ticks on the fourth frame with 0.12 as its elapsed time. One long frame of 0.5 ticks
            // once with 0.5, not five times.
            if (secSince10FPS >= 0.1f)
            {
                aiDispatchCore.OnUpdate10FPS(context, secSince10FPS);
                // Resetting to zero, rather than subtracting 0.1, drops the excess; in the 0.03
                // case the extra 0.02 is not carried into the next sum.
                secSince10FPS = 0f;
            }
        }

        public string[] GetOrGenHouseRequests() => HouseGameAIExt.GetOrGenHouseRequests(context);
        public void ChooseHouseRequest(string houseTemplateId) => HouseGameAIExt.ChooseHouseRequest(context, houseTemplateId);
        public void CompleteHouseRequest() => HouseGameAIExt.CompleteHouseRequest(context);
        /// <summary>
        /// The outcome comes back through doneCallback as a string and a LootChest, not as a return
        /// value.
        /// </summary>
        public void ConsumeCostToUnlockAndPlaceHouseDecor(HouseType houseType, string houseDecorTemplateId, Action<string, LootChest> doneCallback) => HouseGameAIExt.ConsumeCostToUnlockAndPlaceHouseDecor(context, houseType, houseDecorTemplateId, doneCallback);
        /// <summary>
        /// This method takes the template id before the house type, but passes them to the
        /// extension in the opposite order.
        /// </summary>
        public void PlaceHouseDecorFromInventory(string houseDecorTemplateId, HouseType houseType, Vector2 pos, Vector2 scale) => HouseGameAIExt.PlaceHouseDecorFromInventory(context, houseType, houseDecorTemplateId, pos, scale);
        public void PlaceHouseDecorPreview(HouseType houseType, string houseDecorTemplateId, Vector2 pos, Vector2 scale) => HouseGameAIExt.PlaceHouseDecorPreview(context, houseType, houseDecorTemplateId, pos, scale);
        public void RemoveHouseDecorPreview(HouseType houseType) => HouseGameAIExt.RemoveHouseDecorPreview(context, houseType);
        public void PlacePetFromInventory(HouseType houseType, string petTemplateId, Vector2 pos, Vector2 scale) => HouseGameAIExt.PlacePetFromInventory(context, houseType, petTemplateId, pos, scale);
        public void RemoveHousePet(HouseType houseType, long housePetInstanceId) => HouseGameAIExt.RemoveHousePet(context, houseType, housePetInstanceId);
        public void FlipHouseUnit(HouseType houseType, long houseInstanceId) => HouseGameAIExt.FlipHouseUnit(context, houseType, houseInstanceId);
    }
}
