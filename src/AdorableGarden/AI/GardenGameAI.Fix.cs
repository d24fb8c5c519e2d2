using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.AI
{
    public partial class GardenGameAI
    {
        /// <summary>
        /// The yard beside the garden, which takes the units that walk out of the garden; set by whoever makes the yard.
        /// </summary>
        public YardLogicContext yardContext { get; set; }

        /// <summary>
        /// Hands a unit that has left its garden floor on to the yard: it joins the yard's units, enters the yard
        /// room at the yard's entrance from the garden and the yard's core dispatcher takes it.
        /// </summary>
        public void TransferToYard(Unit unit)
        {
            if (yardContext == null)
            {
                SkyDebug.LogError("[GardenGameAI].TransferToYard no yard for unit " + unit.instanceId);
                return;
            }
            PlacementPt entrance = yardContext.View.GetSubView<YardSubView>().YardView.GetPlacementPoint("PlacementEntrance");
            yardContext.Game.unitsManager.Add(unit);
            yardContext.Game.UnitEnterRoom(yardContext.Ai.updateFrames, unit, entrance.ToPlacementSettings());
            // Dispatch records from the garden do not carry over into the yard.
            unit.ai.completedDispatch.Clear();
            yardContext.Ai.aiDispatchCore.AcceptUnit(yardContext, unit);
        }
    }
}
