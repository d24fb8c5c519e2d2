/*
 * Defines the base for guide sub-controllers, each named by a guide id and running its guide as a
 * coroutine through ExecuteGuide, and holds the static lists of instances that guide monitoring
 * draws from. By default a guide triggers when the guide manager's current guide id equals its own
 * id. Finishing it marks it completed and moves the current id to whatever GetNextGuideId returns.
 * Subclasses override these hooks to chain guides or to gate triggering on game state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public abstract class GuideAISubController
    {
        /// <summary>
        /// Instances are created once in the static initializer and shared by all callers, so
        /// per-run fields on these instances persist between runs.
        /// </summary>
        public static List<GuideAISubController> controllers = new List<GuideAISubController>
            {
                new GuideAIDailyStreakSubController(),
                new GuideAIManyToLowGemsStartGrantSubController(),
                new GuideAIHeartsLvlUpSubController(),                
                new GuideAIAFKRewardsSubController(),
                new GuideAIChooseGardenerSubController(),
                new GuideRateUsSubController(),
                new GuideAILastChanceOfferSubController(),
                new GuideAIFestLastChanceSubController(),
                new GuideAIMergeLastChanceSubController(),
                new GuideAIPetEventLastChanceSubController(),
                new GuideAIIntroStoryTutorialSubController(),
                new GuideAIStoryEnterHouseTutorialSubController(),
                new GuideAIPopupOfferSubController(),
                new GuideAIHouseUnlockedSubController(),
                new GuideAIClaimMailboxSubController(),        
                new GuideAIDeepLinkSubController(),
                new GuideAINameChangeSubController(),
                new GuideAIHouseIntroTutorialSubController(),  
                new GuideAIOurHouseTutorialSubController(),
                new GuideAIChallengeHouseTutorialSubController(),
                new GuideAIDecorShopGuestTutorialSubController(),
                new GuideAIYardIntroTutorialSubController(),
                new GuideAIGardenUnlockFirstCropTutorialSubController(),
                new GuideAIGardenUnlockFirstCrop2TutorialSubController(),
                new GuideAIGardenDropCoinTutorialSubController(),
                new GuideAIGardenPickUpCoinTutorialSubController(),
                new GuideAIGardenAutoUpgradeTutorialSubController(),
                new GuideAIGardenManualPerkUpgradeTutorialSubController(),
                new GuideAIGardenManualFloorLvlTutorialSubController(),
                new GuideAIGardenFirstQuestTutorialSubController(),
                new GuideAIGardenWatchAdBoostTutorialSubController(),
                new GuideAIGardenPrestigeTutorialSubController(),
                new GuideAIGardenShowGearButtonTutorialSubController(),
                new GuideAIGardenUnlockLootboxTutorialSubController(),
                new GuideAIGardenEquipGearTutorialSubController(),
                new GuideAIGardenLvlGearTutorialSubController(),
                new GuideAICraftOutfitTutorialSubController(),
                new GuideAIFestTutorialSubController(),    
                new GuideAIGardenInviteNeighborTutorialSubController(),
                new GuideAIBattlePassClaimExpiredSubController(),
                new GuideAISkipItPassSubController(),
                new GuideAIRaceTutorialSubController(),
                new GuideAIMergeIntroTutorialSubController(),
                new GuideAIMergeQueueTutorialSubController(),
                new GuideAIMergeSpawnerTutorialSubController(),
                new GuideAIPetEvoNameSubController(),
                new GuideAIPetEventTutorialSubController(),                   
            };

        /// <summary>
        /// Starts empty here; LTEGuideAIExt hands it to its monitor coroutine in place of
        /// controllers.
        /// </summary>
        public static List<GuideAISubController> lteControllers = new List<GuideAISubController>();
    
        public abstract string GetGuideId();
        /// <summary>
        /// Ties the guide to the chain: it returns false unless the manager's current id points at
        /// this guide.
        /// </summary>
        public virtual bool IsTrigger(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {
            return gardenContext.Game.guideManager.curGuideId == GetGuideId();
        }
        public virtual bool IsSaveLock()
        {
            return false;
        }

        /// <summary>
        /// Null by default, so the base OnDone clears the current guide id instead of advancing it;
        /// a guide returning another id hands the chain to that guide's default IsTrigger.
        /// </summary>
        protected virtual string GetNextGuideId()
        {
            return null;
        }

        /// <summary>
        /// Marks this guide completed, then records the next guide id as the current guide id. An override that
        /// does not call this skips both steps.
        /// </summary>
        public virtual void OnDone(GardenLogicContext gardenContext, YardLogicContext yardContext, HouseLogicContext houseContext)
        {            
            gardenContext.Game.guideManager.SetGuideCompleted(GetGuideId());
            // Runs after the completion mark, so the finished guide is recorded before the current
            // id moves on.
            gardenContext.Game.guideManager.SetCurGuideId(GetNextGuideId());
        }

        /// <summary>
        /// Subclasses implement the guide's steps here, yielding between them.
        /// </summary>
        public abstract IEnumerator ExecuteGuide(GardenLogicContext coreContext, YardLogicContext yardContext, HouseLogicContext houseContext);
    }
}
