using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.AI
{
    public partial class YardGameAI
    {
        /// <summary>
        /// The garden's AI, which takes the guests that walk out of the yard; set by whoever makes the yard beside the garden.
        /// </summary>
        public GardenGameAI gardenAi { get; set; }

        /// <summary>
        /// Hands a guest that has left the yard room on to the garden.
        /// </summary>
        public void TransferToGarden(Unit unit)
        {
            if (gardenAi == null)
            {
                SkyDebug.LogError("[YardGameAI].TransferToGarden no garden for unit " + unit.instanceId);
                return;
            }
            gardenAi.AcceptUnitTransfer(unit);
        }
    }
}
