namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The units the routing tree does not route: aiPets wanders each pet in its room and lets it sleep and wake,
    /// aiFairy takes the sanctuary's fairies on their visits, and aiSpecialUnits brings the special guests (its own
    /// spawns and those a story asks for) to their wait points. CoreGameAI ticks them with the staff.
    /// </summary>
    public partial class CoreGameAI
    {
        public AIDispatchPets aiPets = new AIDispatchPets();
        public AIDispatchFairy aiFairy = new AIDispatchFairy();
        public AIDispatchSpecialUnit aiSpecialUnits = new AIDispatchSpecialUnit();

        /// <summary>
        /// The one of these dispatchers with that id (a new guest made for it goes straight there), or null.
        /// </summary>
        AIDispatch GetOwnDispatcher(string dispatcherId)
        {
            if (string.IsNullOrEmpty(dispatcherId))
            {
                return null;
            }
            foreach (AIDispatch dispatcher in new AIDispatch[] { aiStaff, aiPets, aiFairy, aiSpecialUnits })
            {
                if (dispatcher.dispatcherId == dispatcherId)
                {
                    return dispatcher;
                }
            }
            return null;
        }
    }
}
