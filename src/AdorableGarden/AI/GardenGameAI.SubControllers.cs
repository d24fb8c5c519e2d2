/*
 * Builds one instance of each garden sub-controller type and registers each with
 * AddAISubController, in the order listed. GardenGameAI.Initialize calls this before
 * InitializeGarden, so the controllers exist before GardenGameAIExt.Initialize and the first
 * update run.
 */
namespace Miraren.AdorableGarden.AI
{
    public partial class GardenGameAI
    {
        /// <summary>
        /// Makes one of each garden sub-controller and registers it with the context.
        /// </summary>
        private void AddGardenAISubControllers(GardenLogicContext context)
        {
            // Every constructor here takes no arguments, so none needs the context
            // InitializeGarden stores or the dispatch core it sets.
            AddAISubController(context, new DailyStreakGardenAISubController());
            AddAISubController(context, new HeartLvlAISubController());
            AddAISubController(context, new CropAISubController());
            AddAISubController(context, new TableAISubController());
            AddAISubController(context, new OutfitGardenAISubController());
            AddAISubController(context, new GearGardenAISubController());
            AddAISubController(context, new FloorAISubController());
            AddAISubController(context, new InvestorGardenAISubController());
            AddAISubController(context, new QuestAISubController());
            AddAISubController(context, new AFKGardenAISubController());
            AddAISubController(context, new ForcedInterstitialGardenAISubController());
            AddAISubController(context, new SkyStoreGardenAISubController());
            AddAISubController(context, new BattlePassGardenAISubController());
            AddAISubController(context, new LootboxGardenAISubController());
            AddAISubController(context, new EndlessOfferGardenAISubController());
            AddAISubController(context, new MailboxGardenAISubController());
            AddAISubController(context, new StoryBeatAISubController());
            AddAISubController(context, new AvatarGardenAISubController());
            AddAISubController(context, new SettingsAISubController());
            AddAISubController(context, new DeepLinkGardenGameAISubController());
            AddAISubController(context, new PerksAISubController());
            AddAISubController(context, new MamaBearAISubController());
            AddAISubController(context, new SkipItPassGardenAISubController());
            AddAISubController(context, new DecorSeriesOfferGardenAISubController());
            AddAISubController(context, new BearAISubController());
            AddAISubController(context, new PetGardenAISubController());
            AddAISubController(context, new PrestigeGardenAISubController());
            AddAISubController(context, new PetEventGardenAISubController());
            AddAISubController(context, new DailyDecorShopGardenAISubController());
            // Each type appears once. A new garden sub-controller must be added to this list,
            // since nothing else here creates them.
            AddAISubController(context, new RaceGardenAISubController());
        }
    }
}
