namespace Miraren.AdorableGarden.AI
{
    public partial class HouseGameAI
    {
        /// <summary>
        /// The garden's AI; the house shows the garden's store, so store requests made in the house go to it.
        /// Set by whoever makes the house beside the garden.
        /// </summary>
        public GardenGameAI gardenAi { get; set; }

        public void Purchase(string offerId)
        {
            SkyStoreGardenAISubController store = GetGardenStore();
            if (store == null)
            {
                SkyDebug.LogError("[HouseGameAI].Purchase no garden store for offer " + offerId);
                return;
            }
            store.Purchase(offerId);
        }

        public void ForceGenerateStore()
        {
            SkyStoreGardenAISubController store = GetGardenStore();
            if (store == null)
            {
                SkyDebug.LogError("[HouseGameAI].ForceGenerateStore no garden store");
                return;
            }
            store.ForceGenerateStore();
        }

        SkyStoreGardenAISubController GetGardenStore()
        {
            return gardenAi?.GetAISubController<SkyStoreGardenAISubController>();
        }
    }
}
