namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The cafe's pets: aiPets wanders each pet in its room and lets it sleep and wake.
    /// </summary>
    public partial class CoreGameAI
    {
        public AIDispatchPets aiPets = new AIDispatchPets();
    }
}
