/*
 * Static helpers that run a pet event inside the garden game. They decide whether pets are
 * unlocked from chapter and greenhouse progress. Each tick they keep the stored event id in step
 * with the active PetEventDef. They also level the event pet by feeding it, pay out level rewards,
 * evolve it, settle the choice each evolution offers, and copy changes onto the adopted pet. All
 * state lives on game.petEventManager (eventId, eventPet, petLvl, petXp, petRewardsClaimed,
 * petEvolveTimes, petEvoChoices), and anything specific to an event type is passed to the
 * PetEventController found for that type. EvolvePetOnce fills petEvoChoices, and one
 * HandleEvoReward_* call or a reroll must settle them before the next evolution is allowed.
 */
using System.Collections.Generic;
using System.Linq;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class PetEventGardenAISubControllerExt
    {
        /// <summary>
        /// Under the early-pets flag this is compared with the player's finished greenhouse quest
        /// count, not a chapter stat, and GetPetsUnlockSubChapter also returns it for the
        /// locked-message text.
        /// </summary>
        private const int EarlyPetsUnlockSubChapter = 3;
        private const int EarlyPetsUnlockGreenhouseTotalQuests = 18;
        /// <summary>
        /// Quest index the player must reach within the target greenhouse before pets open, also
        /// shown as the goal in the locked message.
        /// </summary>
        private const int EarlyPetsUnlockTargetQuestIndex = 6;

        /// <summary>
        /// Why pets are locked, so ShowPetsLockedMessage can choose which hint to show.
        /// </summary>
        public enum PetsUnlockState
        {
            /// <summary>
            /// Only this value counts as unlocked in IsPetsUnlocked; the two locked states differ
            /// only in the message they lead to.
            /// </summary>
            Unlocked = 0,
            BeforeTargetGreenhouse,
            AtTargetGreenhouseQuesting,
        }

        /// <summary>
        /// Derives the unlock state from MainChapter and GreenhouseTotalQuestsFinished, and for one
        /// case from the current quest index.
        /// </summary>
        public static PetsUnlockState GetPetsUnlockState(BaseGame game)
        {
            var playerMainChapter = game.playerStatsManager.GetPlayerStat(PlayerStat.MainChapter, 0);
            // With the early-pets flag, any main chapter above 0 unlocks. At chapter 0, more than
            // 3 finished greenhouse quests unlocks, exactly 3 depends on quest progress, and fewer
            // stays before the target. Example: chapter 0, 3 finished, quest index 4 gives
            // AtTargetGreenhouseQuesting; quest index 6 gives Unlocked.
            if (ConfigUtilExt.IsAugust2026_EarlyPets())
            {
                var greenhouseTotalQuestsFinished = game.playerStatsManager.GetPlayerStat(PlayerStat.GreenhouseTotalQuestsFinished, 0);
                if (playerMainChapter > 0 || (playerMainChapter == 0 && greenhouseTotalQuestsFinished > EarlyPetsUnlockSubChapter))
                    return PetsUnlockState.Unlocked;
                if (playerMainChapter == 0 && greenhouseTotalQuestsFinished == EarlyPetsUnlockSubChapter)
                {
                    // Quest index 5 or less is still in progress; 6 or more unlocks.
                    if (game.GetQuestIndex() < EarlyPetsUnlockTargetQuestIndex)
                        return PetsUnlockState.AtTargetGreenhouseQuesting;
                    return PetsUnlockState.Unlocked;
                }
                // Also reached for a negative main chapter, since the earlier checks only match
                // chapter 0 or above.
                return PetsUnlockState.BeforeTargetGreenhouse;
            }

            // Without the flag, this variable holds the main-chapter threshold of 2, so chapters 0
            // and 1 are locked and chapter 2 onward is unlocked.
            var playerSubChapter = GetPetsUnlockMainChapter(game);
            return playerMainChapter < playerSubChapter ? PetsUnlockState.BeforeTargetGreenhouse : PetsUnlockState.Unlocked;
        }

        public static bool IsPetsUnlocked(BaseGame game)
        {
            return GetPetsUnlockState(game) == PetsUnlockState.Unlocked;
        }

        /// <summary>
        /// Chapter shown and compared for unlocking; the game argument is not read.
        /// </summary>
        public static int GetPetsUnlockMainChapter(BaseGame game)
        {
            if (ConfigUtilExt.IsAugust2026_EarlyPets())
                return 0;
            return 2;
        }
        /// <summary>
        /// Paired with GetPetsUnlockMainChapter for the chapter/sub-chapter unlock text; 0 when the
        /// flag is off.
        /// </summary>
        public static int GetPetsUnlockSubChapter(BaseGame game)
        {
            if (ConfigUtilExt.IsAugust2026_EarlyPets())
                return EarlyPetsUnlockSubChapter;
            return 0;
        }

        /// <summary>
        /// Shows nothing when the state is Unlocked, because the switch has no case for it.
        /// </summary>
        public static void ShowPetsLockedMessage(BaseGame game)
        {
            var state = GetPetsUnlockState(game);
            switch (state)
            {
                case PetsUnlockState.AtTargetGreenhouseQuesting:
                    // Shows current quest progress against the target index 6.
                    ViewUIUtil.ShowQuestProgressUnlockSystemText(game.GetQuestIndex(), EarlyPetsUnlockTargetQuestIndex);
                    break;
                case PetsUnlockState.BeforeTargetGreenhouse:
                    // The flag chooses between chapter-plus-sub-chapter text and chapter-only
                    // text.
                    if (ConfigUtilExt.IsAugust2026_EarlyPets())
                        ViewUIUtil.ShowChapterSubChapterUnlockSystemText(game, GetPetsUnlockMainChapter(game), GetPetsUnlockSubChapter(game));
                    else
                        ViewUIUtil.ShowChapterUnlockSystemText(game, GetPetsUnlockMainChapter(game));
                    break;
            }
        }

        /// <summary>
        /// Assumes the context is a GardenLogicContext; the cast result is used without a null
        /// check.
        /// </summary>
        public static void FirstUpdate(PetEventGardenAISubController subController, LogicContext context)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            if (!IsPetsUnlocked(gContext.Game)) return;

            var activePetEvent = PetEventDef.GetActive();
            if (activePetEvent == null) return;

            // The stored id is resolved separately from the active event. Start runs only when
            // both exist and the stored one is active. The controller is chosen by the active
            // event's type.
            var curPetEvent = PetEventDef.GetById(gContext.Game.petEventManager.eventId);

            if (curPetEvent == null) return;
            if (!curPetEvent.IsActive()) return;

            var controller = PetEventController.GetPetEventController(activePetEvent.type);
            controller.OnPetEventStart(gContext, activePetEvent);
        }

        /// <summary>
        /// Called four times a second. It first moves the stored event onto the active one if it
        /// has ended or changed, so the controller tick below sees the current id.
        /// </summary>
        public static void OnUpdateFourFPS(PetEventGardenAISubController subController, LogicContext context, float deltaTime)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            if (!IsPetsUnlocked(gContext.Game)) return;
            // Not forced: a stored id that still resolves to a def is kept even if another event
            // is now active.
            LocalInitializeToCurEvent(gContext, subController, false);

            var curPetEvent = PetEventDef.GetById(gContext.Game.petEventManager.eventId);

            if (curPetEvent == null) return;
            if (!curPetEvent.IsActive()) return;

            var controller = PetEventController.GetPetEventController(curPetEvent.type);
            controller.OnUpdateFourFPS(gContext, deltaTime);
        }

        /// <summary>
        /// Per-frame tick; unlike OnUpdateFourFPS it does no event switching and only forwards to
        /// the stored event's controller.
        /// </summary>
        public static void OnUpdate(PetEventGardenAISubController subController, LogicContext context, float deltaTime)
        {
            GardenLogicContext gContext = context as GardenLogicContext;
            if (!IsPetsUnlocked(gContext.Game)) return;

            var curPetEvent = PetEventDef.GetById(gContext.Game.petEventManager.eventId);

            if (curPetEvent == null) return;
            if (!curPetEvent.IsActive()) return;

            var controller = PetEventController.GetPetEventController(curPetEvent.type);
            controller.OnUpdate(gContext, deltaTime);
        }

        /// <summary>
        /// Moves petEventManager from its stored event to the currently active one. It ends the old
        /// controller, resets the manager, builds a fresh event pet and starts the new controller.
        /// Then it announces the id change with both the old and new ids.
        /// </summary>
        public static void LocalInitializeToCurEvent(GardenLogicContext context, PetEventGardenAISubController controller, bool isForced)
        {
            // Starts Event
            var activeEvent = PetEventDef.GetActive();
            var activeEventId = activeEvent?.id;
            var curActiveEventId = activeEventId;
            // Nothing to do when the ids already match, including both being null.
            if (context.Game.petEventManager.eventId == curActiveEventId) return;
            // Unless forced, a stored event whose def still exists keeps running; only an empty id
            // or a def that no longer resolves lets the switch go ahead.
            if (!isForced &&
                !string.IsNullOrEmpty(context.Game.petEventManager.eventId) &&
                PetEventDef.GetById(context.Game.petEventManager.eventId) != null)
            {
                return;
            }

            // Ends Last Running Event
            var lastEvtId = context.Game.petEventManager.eventId;
            var lastPetEvent = PetEventDef.GetById(lastEvtId);
            if (lastPetEvent != null)
            {
                // OnPetEventEnd runs only when nothing is active or the type changes. A new event
                // of the same type skips the end call, and its OnPetEventStart runs below.
                if (activeEvent == null || lastPetEvent.type != activeEvent.type)
                {
                    // InActive PetEvent, Call OnPetEventEnd of Controller
                    var lastController = PetEventController.GetPetEventController(lastPetEvent.type);
                    lastController.OnPetEventEnd(context, lastPetEvent);
                }
            }

            // Clearing this guide id from the completed set lets that tutorial run again for the
            // new event.
            if (context.Game.guideManager.completedGuideIds.Contains("ShortPetIntoTutorial"))
                context.Game.guideManager.completedGuideIds.Remove("ShortPetIntoTutorial");
            // Reset is called with the new id even when it is null, which clears the stored event
            // when none is active.
            context.Game.petEventManager.ResetToNewEvent(activeEventId);
            
            if (activeEvent != null)
            {
                // The cast assumes the event's template is a PetUnitTemplate; a fresh pet is built
                // from it for every new event.
                var petUnitTemplate = UnitTemplate.GetUnitById(activeEvent.petTemplateId) as PetUnitTemplate;
                context.Game.petEventManager.eventPet = Pet.CreateNew(petUnitTemplate.templateId, 0, -1);
                
                var activeController = PetEventController.GetPetEventController(activeEvent.type);
                activeController.OnPetEventStart(context, activeEvent);
            }

            // Sent after the reset and start, carrying the old and new ids; either may be null.
            context.Game.ModelEventPetEventIdChanged?.Invoke(EventDataPool.instance.GetModelEventPetEventIdChangedData(lastEvtId, activeEventId));
        }
        
        /// <summary>
        /// The event pet counts as adopted once petManager holds a pet with the same template id.
        /// Otherwise adoption has not happened yet.
        /// </summary>
        public static bool IsPetAdopted(GardenGame game)
        {
            if (game.petEventManager.eventPet == null) return false;
            // this means the owned version of pet is still unavailable, eg; incubator said name but cant adopt yet
            return game.petManager.GetPet(game.petEventManager.eventPet.templateId) != null;
        }
        
        /// <summary>
        /// Returns an error code string, or null when adoption may go ahead. The checks run in
        /// order, so an adopted pet reports ALREADY_ADOPTED before any other failure.
        /// </summary>
        public static string CheckCanAdoptPet(GardenGame game)
        {
            if (IsPetAdopted(game))
                return "ALREADY_ADOPTED";
            if (game.petEventManager.eventPet == null)
                return "NO_EVENT_PET";

            var petEventDef = PetEventDef.GetById(game.petEventManager.eventId);
            if (petEventDef == null)
                return "NO_EVENT_DEF";

            var petEventController = PetEventController.GetPetEventController(petEventDef.type);
            var minEvoTierToAdopt = PetEventController.GetAdoptEvoTier();
            // The pet must have evolved at least the number of times returned by GetAdoptEvoTier.
            if (game.petEventManager.petEvolveTimes < minEvoTierToAdopt)
                return "PET_EVO_TIER_INSUFFICIENT";

            return null;
        }

        /// <summary>
        /// Throws on any CheckCanAdoptPet code. It adds a clone, not the event pet itself, and
        /// later changes reach the owned pet through CopyEventPetToOwnedVersion.
        /// </summary>
        public static void AdoptPet(GardenLogicContext gContext)
        {
            var petCanAdoptErr = CheckCanAdoptPet(gContext.Game);
            if (!string.IsNullOrEmpty(petCanAdoptErr))
                throw new UnityException($"[PetEventGardenAISubControllerExt].AdoptPet Error: {petCanAdoptErr}");
            var copyPetEventPet = Pet.CreateClone(gContext.Game.petEventManager.eventPet);
            gContext.Game.petManager.AddPet(copyPetEventPet);

            gContext.Game.ModelEventPetAdopted?.Invoke(EventDataPool.instance.GetModelEventPetAdoptedData(copyPetEventPet.templateId));
        }

        /// <summary>
        /// Copies the event pet onto the owned pet with the same template id, then onto every pet
        /// in large and small houses with that id. It returns early when there is no event pet, the
        /// template id is empty, the pet is not owned, or IsSame reports no difference.
        /// </summary>
        public static void CopyEventPetToOwnedVersion(GardenLogicContext gContext)
        {
            // Sync that if there IS an owned version of the event pet, update it too!
            if (gContext.Game.petEventManager.eventPet == null || string.IsNullOrEmpty(gContext.game.petEventManager.eventPet.templateId))
                return;
            var ownedPet = gContext.Game.petManager.GetPet(gContext.game.petEventManager.eventPet.templateId);
            if (ownedPet == null) return;
            if (ownedPet.IsSame(gContext.Game.petEventManager.eventPet))
                return; // no changes made on pet event screen, dont bother copying
            
            // fill up the owned version
            gContext.Game.petEventManager.eventPet.CopyTo(ownedPet);
            // Only Large and Small houses are scanned; other house categories are left alone.
            foreach (var house in gContext.Game.houseManager.GetAllHouses())
            {
                if (house.houseType.category == HouseCategory.Large || house.houseType.category == HouseCategory.Small)
                {
                    if (house.houseUnits != null)
                    {
                        foreach (var unit in house.houseUnits)
                        {
                            if (unit.templateId == ownedPet.templateId)
                            {
                                // Replace any pet in house with the event pet too
                                if (unit.pet == null)
                                {
                                    // A unit with the template id but no pet gets its own clone;
                                    // an existing unit pet is updated in place.
                                    unit.pet = Pet.CreateClone(gContext.Game.petEventManager.eventPet);
                                }
                                else
                                {
                                    gContext.Game.petEventManager.eventPet.CopyTo(unit.pet);
                                }
                            }
                        }
                    }
                }
            }
            
            gContext.Game.ModelEventOwnedPetUpdated?.Invoke(EventDataPool.instance.GetModelEventOwnedPetUpdatedData(ownedPet.templateId));
        }

        /// <summary>
        /// Spends amt pet food as the same amount of XP, then levels up as many times as the XP
        /// allows. Throws when the event is missing, rounded food is below amt, or the pet is
        /// already at max level.
        /// </summary>
        public static void FeedPetFood(PetEventGardenAISubController subController, GardenLogicContext gContext, int amt)
        {
            var curPetEvent = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (curPetEvent == null) throw new UnityException($"[PetEventGardenAISubControllerExt].FeedPetFood Invalid event");
            var curPetTemplate = UnitTemplate.GetUnitById(curPetEvent.petTemplateId);

            var curController = PetEventController.GetPetEventController(curPetEvent.type);

            var curPetFood = gContext.Game.petEventManager.resourceManager.Get(SpecType.PetFood).RoundToInt();
            if (curPetFood < amt) throw new UnityException($"[PetEventGardenAISubControllerExt].FeedPetFood Insufficient Pet Food: {curPetFood} vs {amt}");

            var curPetMaxLvl = curController.GetPetMaxLvl();
            if (gContext.Game.petEventManager.petLvl >= curPetMaxLvl) throw new UnityException($"[PetEventGardenAISubControllerExt].FeedPetFood Pet already at Max level");
            
            var oldXp = gContext.Game.petEventManager.petXp;
            // XP is added and food removed before any level-up, and one XP event is fired for the
            // raw gain.
            gContext.Game.petEventManager.petXp += amt;
            var newXp = gContext.Game.petEventManager.petXp;

            gContext.Game.petEventManager.ModelEventPetXpUpdated.Invoke(EventDataPool.instance.GetModelEventPetXpUpdatedData(oldXp, newXp));
            gContext.Game.petEventManager.ModPetFood(-amt);
                
            // Each pass spends the XP needed for the current level. Example: level 1 with 0 XP fed
            // 250, needing 100 then 120, gives level 2 with 150 XP, then level 3 with 30 XP. It
            // stops there if level 3 needs more than 30. Leftover XP carries over, and XP stays
            // even after max level is reached.
            while (gContext.game.petEventManager.petLvl < curPetMaxLvl)
            {
                var xpNeeded = curController.GetPetXpNeededToLvl(gContext.game.petEventManager.petLvl);
                if (gContext.game.petEventManager.petXp < xpNeeded) break;

                oldXp = gContext.game.petEventManager.petXp;
                var oldLvl = gContext.game.petEventManager.petLvl;
                gContext.game.petEventManager.petXp -= xpNeeded;
                gContext.game.petEventManager.petLvl += 1;
                var newLvl = gContext.game.petEventManager.petLvl;
                newXp = gContext.game.petEventManager.petXp;

                gContext.Game.petEventManager.ModelEventPetLvlUpdated.Invoke(EventDataPool.instance.GetModelEventPetLvlUpdatedData(oldLvl, newLvl));
                gContext.Game.petEventManager.ModelEventPetXpUpdated.Invoke(EventDataPool.instance.GetModelEventPetXpUpdatedData(oldXp, newXp));
                    
                // claim reward if player skipped lvl claim timings due to jump in feeds
                if (gContext.Game.petEventManager.petRewardsClaimed < newLvl)
                    ClaimPetLvlReward(gContext, newLvl);
                
                SkyDebug.Log($"[PetEventGardenAISubControllerExt].FeedPetFood New Xp {newXp} new Lvl: {newLvl}");
            }
        }
        
        /// <summary>
        /// Grants every reward from the level after petRewardsClaimed up to maxLvlToClaim. Throws
        /// when nothing is pending or the pet has not reached that level.
        /// </summary>
        public static void ClaimPetLvlReward(GardenLogicContext gContext, int maxLvlToClaim)
        {
            var curPetEvent = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (curPetEvent == null) throw new UnityException($"[PetEventGardenAISubControllerExt].ClaimPetLvlReward Invalid event");

            if (gContext.Game.petEventManager.petRewardsClaimed >= maxLvlToClaim) throw new UnityException($"[PetEventGardenAISubControllerExt].ClaimPetLvlReward Nothing to claim");
            if (gContext.Game.petEventManager.petLvl < maxLvlToClaim) throw new UnityException($"[PetEventGardenAISubControllerExt].ClaimPetLvlReward invalid claim lvl: {gContext.Game.petEventManager.petLvl} vs {maxLvlToClaim}");
            
            var curController = PetEventController.GetPetEventController(curPetEvent.type);
            var curPetTemplate = UnitTemplate.GetUnitById(curPetEvent.petTemplateId);
            
            // Given the check above, this always equals maxLvlToClaim.
            var toClaimLvl = Mathf.Min(maxLvlToClaim, gContext.Game.petEventManager.petLvl);
            // Example: 1 claimed and max 3 grants levels 2 and 3 and leaves 3 claimed. The events
            // carry indexes 1 and 2, which are zero-based, one below each level.
            for (var ii = gContext.Game.petEventManager.petRewardsClaimed; ii < toClaimLvl; ii++)
            {
                // The counter rises even when a level has no reward, so empty levels are marked as
                // claimed.
                gContext.Game.petEventManager.petRewardsClaimed += 1;
                
                var curLvlRwd = curController.GetRewardByLvl(gContext.Game, ii+1);

                if (curLvlRwd != null)
                {
                    gContext.Game.GrantLoot(curLvlRwd, AnalyticsSource.PetLevelUp);
                    gContext.Game.ModelEventPetLvlRewardClaimed?.Invoke(EventDataPool.instance.GetModelEventPetLvlRewardClaimedData(
                        gContext.Game.petEventManager.eventPet.templateId,
                        ii,
                        curLvlRwd
                    ));
                }
            }
        }

        /// <summary>
        /// Renames the event pet and copies the change onto the owned pet. Unless forced, it is
        /// allowed only after a name has been set once.
        /// </summary>
        public static void ChangePetNameOnly(GardenLogicContext gContext, string newName, bool isForced)
        {
            var petEventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (petEventDef == null)
                throw new UnityException($"[PetEventGardenAISubControllerExt].ChangePetNameOnly Invalid event");
            var petUnitTemplate = UnitTemplate.GetUnitById(petEventDef.petTemplateId);

            if (!isForced && string.IsNullOrEmpty(gContext.Game.petEventManager.eventPet.name))
                throw new UnityException($"[PetEventGardenAISubControllerExt].ChangePetNameOnly Can only use this if the player has set name once");
            
            gContext.Game.petEventManager.eventPet.name = newName;
            CopyEventPetToOwnedVersion(gContext);
            gContext.Game.ModelEventPetNameChanged?.Invoke(EventDataPool.instance.GetModelEventPetNameChangedData(gContext.Game.petEventManager.eventPet.templateId, newName));
        }
        
        /// <summary>
        /// Extension on the evolution level that reads a localized name; level 2 uses the key
        /// Pet/Event/EvoName2.
        /// </summary>
        public static string GetPetEvolutionName(this int evolveLvl)
        {
            return (string)new StringParamLoc($"Pet/Event/EvoName{evolveLvl}");
        }
        
        /// <summary>
        /// Same gates as EvolvePetOnce, as a true/false answer instead of exceptions. Any pending
        /// choices, a missing event def, or having already evolved as often as the level allows all
        /// give false.
        /// </summary>
        public static bool IsCanEvolvePet(GardenGame game)
        {
            if (game.petEventManager.petEvoChoices != null && game.petEventManager.petEvoChoices.Length > 0)
                return false; // must clear the existing choices first
            var petEventDef = PetEventDef.GetById(game.petEventManager.eventId);
            if (petEventDef == null)
                return false;

            var petEventController = PetEventController.GetPetEventController(petEventDef.type);
            var evoTierForLvl = petEventController.GetEvoTierByLvl(game.petEventManager.petLvl);
            if (game.petEventManager.petEvolveTimes >= evoTierForLvl) // already evolved enough times
                return false;

            return true;
        }
        
        /// <summary>
        /// Returns a clone one tier lower, never below 0, with the outfit slot cleared that the
        /// current tier's special reward would have granted. Example: a tier-3 pet whose tier-3
        /// reward is EvoVfxChoice comes back at tier 2 with no VFX. A null pet returns null before
        /// the event is looked up.
        /// </summary>
        public static Pet GetLastEvolveState(GardenGame game, Pet pet)
        {
            if (pet == null)
                return null;
            var refFrosta = Pet.CreateClone(pet);
            refFrosta.tier = Mathf.Max(0, pet.tier - 1);
            
            var petEventDef = PetEventDef.GetById(game.petEventManager.eventId);
            if (petEventDef == null)
                throw new UnityException($"[PetEventGardenAISubControllerExt].GetLastEvolveState Invalid event");
            var petEventController = PetEventController.GetPetEventController(petEventDef.type);

            var specialReward = petEventController.GetEvolutionSpecialReward(pet.tier);
            // Color and name rewards are not undone here; only the three outfit slots are cleared.
            switch (specialReward)
            {
                case SpecType.EvoOutfitChoice:
                    refFrosta.oAccId = null;
                    break;
                case SpecType.EvoTransportChoice:
                    refFrosta.oTransportId = null;
                    break;
                case SpecType.EvoVfxChoice:
                    refFrosta.oVfxId = null;
                    break;
            }
            
            return refFrosta;
        }
        
        /// <summary>
        /// Advances petEvolveTimes by one and sets the pet's tier to match. It then fills
        /// petEvoChoices with the options for the new tier's special reward and fires the evolved
        /// event with them.
        /// </summary>
        public static void EvolvePetOnce(PetEventGardenAISubController subController, GardenLogicContext gContext)
        {
            if (gContext.Game.petEventManager.petEvoChoices != null && gContext.Game.petEventManager.petEvoChoices.Length > 0)
                throw new UnityException($"[PetEventGardenAISubControllerExt].EvolvePet petEvoChoices must be cleared: {gContext.Game.petEventManager.petEvoChoices[0].rewards[0].specType}");
            
            var curPetEvent = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (curPetEvent == null) throw new UnityException($"[PetEventGardenAISubControllerExt].EvolvePet Invalid event");

            // Besides the non-empty case above, an empty but non-null array also blocks evolving
            // until it is cleared.
            if (gContext.Game.petEventManager.petEvoChoices != null) throw new UnityException($"[PetEventGardenAISubControllerExt].EvolvePetOnce previous petEvoChoices must be claimed");
            
            var curController = PetEventController.GetPetEventController(curPetEvent.type);
            var curPetTemplate = UnitTemplate.GetUnitById(curPetEvent.petTemplateId) as PetUnitTemplate;

            var evoTierByLvl = curController.GetEvoTierByLvl(gContext.Game.petEventManager.petLvl);
            if (gContext.Game.petEventManager.petEvolveTimes >= evoTierByLvl)
                throw new UnityException($"[PetEventGardenAISubControllerExt].EvolvePet Already Evolved");

            // Only reported to analytics as food consumed; nothing is deducted here.
            var foodPerTier = curController.GetTotalFoodNeededPerTier(gContext.Game.petEventManager.petEvolveTimes);
            
            SkyAnalyticsSubManager.LogCustomEvent("PetEvolve", 
                new KeyValuePair<string, object>("Tier", gContext.Game.petEventManager.petEvolveTimes + 1),
                new KeyValuePair<string, object>("FoodConsumed", foodPerTier));
            // Tier and evolve count change before the reward type is checked, so an unsupported
            // type throws after the pet has already evolved.
            gContext.Game.petEventManager.petEvolveTimes += 1;
            gContext.Game.petEventManager.eventPet.tier = gContext.Game.petEventManager.petEvolveTimes;

            var specialReward = curController.GetEvolutionSpecialReward(gContext.Game.petEventManager.petEvolveTimes);

            // Color: option "0" is free and option "1" costs 200 gems. HandleEvoReward_ChooseColor
            // later uses the chosen index as the sprite option.
            if (specialReward == SpecType.EvoColorOption)
            {
                // freebie
                gContext.Game.petEventManager.petEvoChoices = new[]
                {
                    new LootChoice(new LootChest(SpecType.EvoColorOption, IdleNum.one, "0"), (LootChest)null),
                    new LootChoice(new LootChest(SpecType.EvoColorOption, IdleNum.one, "1"), LootChest.ChestGems(200)),
                };
            } 
            else if (specialReward == SpecType.EvoNameChange)
            {
                // freebie 
                gContext.Game.petEventManager.petEvoChoices = new[]
                {
                    new LootChoice(new LootChest(SpecType.EvoNameChange, IdleNum.one, (string)curPetTemplate.name)),
                };
            }
            else if (specialReward == SpecType.EvoOutfitChoice) // ACCESSORY
            {
                // A missing outfit template gives a null cost for that option.
                var costItem = PetOutfitTemplate.GetById(curPetTemplate.prefAccBasicOutfitId);
                var costItem2 = PetOutfitTemplate.GetById(curPetTemplate.prefAccPremOutfitId);
                gContext.Game.petEventManager.petEvoChoices = new[]
                {
                    // free
                    new LootChoice(new LootChest(SpecType.EvoOutfitChoice, IdleNum.one, curPetTemplate.prefAccBasicOutfitId), costItem?.cost), 

                    // paid
                    new LootChoice(new LootChest(SpecType.EvoOutfitChoice, IdleNum.one, curPetTemplate.prefAccPremOutfitId), costItem2?.cost), 
                };
            } 
            else if (specialReward == SpecType.EvoTransportChoice) // TRANSPORT
            {
                // Passing null previous ids makes the premium option the template's preferred
                // outfit for that slot.
                gContext.Game.petEventManager.petEvoChoices = GenerateLootChoiceBySlot(gContext, curPetTemplate, null, null, PetOutfitSlot.Transport);
            }
            else if (specialReward == SpecType.EvoVfxChoice) // VFX
            {
                gContext.Game.petEventManager.petEvoChoices = GenerateLootChoiceBySlot(gContext, curPetTemplate, null, null, PetOutfitSlot.VFX);
            }
            else if (specialReward != SpecType.None)
                throw new UnityException($"[PetEventGardenAISubControllerExt].EvolvePetOnce Unsupported Type: {specialReward}");
           
            var curPet = gContext.Game.petEventManager.eventPet;
            gContext.Game.ModelEventPetEvolved?.Invoke(EventDataPool.instance.GetModelEventPetEvolvedData(
                curPet.templateId,
                curPet.tier,
                gContext.Game.petEventManager.petEvoChoices
            ));
        }

        /// <summary>
        /// Only transport and VFX choices can be rerolled, for 20 gems; null means no reroll is
        /// allowed.
        /// </summary>
        public static LootChest GetEvoChoiceRerollCost(SpecType choiceSpecType)
        {
            if (choiceSpecType == SpecType.EvoVfxChoice || choiceSpecType == SpecType.EvoTransportChoice)
                return LootChest.ChestGems(20);
            return null;
        }
        
        /// <summary>
        /// Reads the slot from the first choice's first reward. It charges the reroll cost, then
        /// rebuilds both options, steering away from the current free and premium ids. It expects
        /// at least two choices to be present.
        /// </summary>
        public static void ConsumeCostAndRerollCurrentLootChoice(GardenLogicContext gContext)
        {
            if (gContext.Game.petEventManager.petEvoChoices == null)
                throw new UnityException($"[PetEventGardenSubControllerExt].ConsumeCostAndRerollCurrentLootChoice No pet evo choice to reroll!");
            var choiceSpecType = gContext.Game.petEventManager.petEvoChoices[0].rewards[0].specType;
        
            var cost = GetEvoChoiceRerollCost(choiceSpecType);
            if (cost == null)
                throw new UnityException($"[PetEventGardenSubControllerExt].ConsumeCostAndRerollCurrentLootChoice Loot choice cannot be rerolled!!");
            if (!gContext.Game.IsHaveEnough(cost))
                throw new UnityException($"[PetEventGardenSubControllerExt].ConsumeCostAndRerollCurrentLootChoice Not enough cost!!");
            
            gContext.Game.ConsumeCost(cost, AnalyticsSource.PetRerollChoice);

            var petEventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            var petUnitTemplate = UnitTemplate.GetUnitById(petEventDef.petTemplateId) as PetUnitTemplate;
            // Anything other than a transport choice is treated as VFX; GetEvoChoiceRerollCost has
            // already rejected every other type.
            var slotToReroll = choiceSpecType == SpecType.EvoTransportChoice ? PetOutfitSlot.Transport : PetOutfitSlot.VFX;
            gContext.Game.petEventManager.petEvoChoices = GenerateLootChoiceBySlot(gContext, petUnitTemplate, 
                gContext.Game.petEventManager.petEvoChoices[0].rewards[0].dropType, 
                gContext.Game.petEventManager.petEvoChoices[1].rewards[0].dropType, 
                slotToReroll);
            gContext.Game.ModelEventPetLootChoiceRerolled?.Invoke(EventDataPool.instance.GetModelEventPetLootChoiceRerolledData(petEventDef.petTemplateId, slotToReroll));
        }

        /// <summary>
        /// Builds a free and a paid option for the transport or VFX slot. Any other slot throws.
        /// </summary>
        public static LootChoice[] GenerateLootChoiceBySlot(GardenLogicContext gContext, PetUnitTemplate petUnitTemplate, string prevFreeOutfitId, string prevPremOutfitId, PetOutfitSlot slot)
        {
            if (slot != PetOutfitSlot.Transport && slot != PetOutfitSlot.VFX)
                throw new UnityException($"[PetEventGardenAISubControllerExt].GenerateLootChoiceBySlot Only Transport and VFX is supported");

            var freeList = PetOutfitTemplate.GetBySlot(slot, isPreferred: false);
            PetOutfitTemplate freeTemplate = null;
            // Up to 10 random draws to avoid repeating the previous free id; after 10 the last
            // draw is kept even if it matches. A list of one item gets a single draw.
            var maxAttempt = freeList.Count <= 1 ? 1 : 10;
            for (var ii = 0; ii < maxAttempt; ii++)
            {
                freeTemplate = freeList[gContext.Game.rng.Range(0, freeList.Count)];
                // Randomize only if previous is known
                if (freeTemplate.templateId != prevFreeOutfitId)
                    break;
            }

            PetOutfitTemplate premTemplate = null;
            // With no previous premium id, the premium option is the template's preferred outfit
            // for this slot instead of a random one.
            if (string.IsNullOrEmpty(prevPremOutfitId))
            {
                // cant exclude premium transport (initial loot choice) from the list, use the preferred one
                premTemplate = PetOutfitTemplate.GetById(slot == PetOutfitSlot.Transport ? petUnitTemplate.prefTpOutfitId : petUnitTemplate.prefVfxOutfitId);
            }
            else
            {
                // Randomize
                var premList = PetOutfitTemplate.GetBySlot(slot, isPreferred: true);
                // Same retry rule as the free list, drawn from the preferred outfits.
                maxAttempt = premList.Count <= 1 ? 1 : 10;
                for (var ii = 0; ii < maxAttempt; ii++)
                {
                    premTemplate = premList[gContext.Game.rng.Range(0, premList.Count)];
                    // Randomize only if previous is known
                    if (premTemplate.templateId != prevPremOutfitId)
                        break;
                }
            }

            // The free option has a null cost; the paid option carries the premium template's
            // cost.
            return new[]
            {
                // free
                new LootChoice(new LootChest(slot == PetOutfitSlot.Transport ? SpecType.EvoTransportChoice : SpecType.EvoVfxChoice, IdleNum.one, freeTemplate.templateId), (LootChest)null), 
                // paid
                new LootChoice(new LootChest(slot == PetOutfitSlot.Transport ? SpecType.EvoTransportChoice : SpecType.EvoVfxChoice, IdleNum.one, premTemplate.templateId), premTemplate.cost), 
            };
        }
        
        /// <summary>
        /// Renames the pet from a pending name-change choice and clears the choices. Once an event
        /// has ended, this works only while the incubator overlay is open in its last-chance mode.
        /// </summary>
        public static void HandleEvoReward_NameChange(GardenLogicContext gContext, string newName)
        {
            var petEventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (petEventDef == null) throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_NameChange Invalid event");
            if (!petEventDef.IsActive())
            {
                var view = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var overlay = view.GetOpenedOverlay<UIPetIncubatorView>();
                if (overlay == null || !overlay.IsLastChance)
                    throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_NameChange event not active");
            }

            var curPetTemplate = UnitTemplate.GetUnitById(petEventDef.petTemplateId);
            if (gContext.Game.petEventManager.petEvoChoices == null || gContext.Game.petEventManager.petEvoChoices.Length == 0)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_NameChange no pet evo choices");
            if (gContext.Game.petEventManager.petEvoChoices.FirstOrDefault(choice=>choice.rewards[0].specType == SpecType.EvoNameChange) == null)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_NameChange evo choice is not name change");

            // Forced, so the rename works even if no name was ever set; this also copies the
            // change onto the owned pet and fires the name event.
            ChangePetNameOnly(gContext, newName, true);
            gContext.Game.petEventManager.petEvoChoices = null;

            gContext.Game.ModelEventPetChoiceChanged?.Invoke(EventDataPool.instance.GetModelEventPetChoiceChangedData(SpecType.EvoNameChange));
        }
        
        /// <summary>
        /// Applies a color choice: checks the index, charges that option's cost, stores the index
        /// as the pet's option, clears the choices, and copies the change onto the owned pet.
        /// </summary>
        public static void HandleEvoReward_ChooseColor(GardenLogicContext gContext, int choiceIndex)
        {
            var petEventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (petEventDef == null) throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor Invalid event");
            if (!petEventDef.IsActive())
            {
                var view = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var overlay = view.GetOpenedOverlay<UIPetIncubatorView>();
                if (overlay == null || !overlay.IsLastChance)
                    throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor event not active");
            }

            var curPetTemplate = UnitTemplate.GetUnitById(petEventDef.petTemplateId) as PetUnitTemplate;
            if (gContext.Game.petEventManager.petEvoChoices == null || gContext.Game.petEventManager.petEvoChoices.Length == 0)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor no pet evo choices");
            if (gContext.Game.petEventManager.petEvoChoices.FirstOrDefault(choice=>choice.rewards[0].specType == SpecType.EvoColorOption) == null)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor evo choice is not name change");
            if (choiceIndex < 0 || choiceIndex >= gContext.Game.petEventManager.petEvoChoices.Length)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor invalid color option: {choiceIndex}");
            var cost = gContext.Game.petEventManager.petEvoChoices[choiceIndex].GetCost(0);
            if (!gContext.Game.IsHaveEnough(cost))
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor insufficient cost for this option: {choiceIndex}");
            gContext.Game.ConsumeCost(cost, AnalyticsSource.PetEvoColorChoice);
            // The index must also be valid in the current tier's sprite set. Example: tier 2 with
            // choice 1 uses spritePrefabs[2][1].
            var petSpriteSet = curPetTemplate.spritePrefabs[gContext.Game.petEventManager.eventPet.tier];
            if (choiceIndex < 0 || choiceIndex >= petSpriteSet.Length)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseColor invalid color option: {choiceIndex}");
            
            gContext.Game.petEventManager.eventPet.opt = choiceIndex;
            gContext.Game.petEventManager.petEvoChoices = null;
            CopyEventPetToOwnedVersion(gContext);

            gContext.Game.ModelEventPetChoiceChanged?.Invoke(EventDataPool.instance.GetModelEventPetChoiceChangedData(SpecType.EvoColorOption));
        }
        
        /// <summary>
        /// Applies an accessory, VFX or transport choice. The option must be pending for that slot
        /// and its cost is paid, with the slot's spec name sent as analytics detail. Its drop id is
        /// written to the matching outfit field.
        /// </summary>
        public static void HandleEvoReward_ChooseOutfit(GardenLogicContext gContext, int choiceIndex, PetOutfitSlot slot)
        {
            var petEventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (petEventDef == null) throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit Invalid event");
            if (!petEventDef.IsActive())
            {
                var view = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var overlay = view.GetOpenedOverlay<UIPetIncubatorView>();
                if (overlay == null || !overlay.IsLastChance)
                    throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit event not active");
            }

            var curPetTemplate = UnitTemplate.GetUnitById(petEventDef.petTemplateId);
            if (gContext.Game.petEventManager.petEvoChoices == null || gContext.Game.petEventManager.petEvoChoices.Length == 0)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit no pet evo choices");
            // Maps the slot to the choice spec that must be pending; an unmapped slot stays None
            // and fails the check below.
            var tgtSpec = SpecType.None;
            if (slot == PetOutfitSlot.Accessory)
                tgtSpec = SpecType.EvoOutfitChoice;
            else if (slot == PetOutfitSlot.VFX)
                tgtSpec = SpecType.EvoVfxChoice;
            else if (slot == PetOutfitSlot.Transport)
                tgtSpec = SpecType.EvoTransportChoice;
            if (gContext.Game.petEventManager.petEvoChoices.FirstOrDefault(choice=>choice.rewards[0].specType == tgtSpec) == null)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit evo choice is not name change");
            if (choiceIndex < 0 || choiceIndex >= gContext.Game.petEventManager.petEvoChoices.Length)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit invalid option: {choiceIndex}");
            
            var picked = gContext.Game.petEventManager.petEvoChoices[choiceIndex];
            var cost = picked.GetCost(0);
            if (!gContext.Game.IsHaveEnough(cost))
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit insufficient cost for this option: {choiceIndex}");

            gContext.Game.ConsumeCost(cost, AnalyticsSource.PetEvoChooseOutfit, tgtSpec.ToString());

            
            if (slot == PetOutfitSlot.Accessory)
            {
                // The reward's dropType is the outfit template id placed in the options when they
                // were built.
                gContext.Game.petEventManager.eventPet.oAccId = picked.GetReward(0).dropType;
            }
            else if (slot == PetOutfitSlot.VFX)
            {
                gContext.Game.petEventManager.eventPet.oVfxId = picked.GetReward(0).dropType;
            }
            else if (slot == PetOutfitSlot.Transport)
            {
                gContext.Game.petEventManager.eventPet.oTransportId = picked.GetReward(0).dropType;
            }
            else
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_ChooseOutfit Unsupported: {slot}");
            
            gContext.Game.petEventManager.petEvoChoices = null;
            CopyEventPetToOwnedVersion(gContext);

            gContext.Game.ModelEventPetChoiceChanged?.Invoke(EventDataPool.instance.GetModelEventPetChoiceChangedData(tgtSpec));
        }

        /// <summary>
        /// Declines a pending accessory choice at no cost: the accessory is cleared, the choices
        /// are dropped, and the change is copied onto the owned pet.
        /// </summary>
        public static void HandleEvoReward_SkipHat(GardenLogicContext gContext)
        {
            var petEventDef = PetEventDef.GetById(gContext.Game.petEventManager.eventId);
            if (petEventDef == null) throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_SkipHat Invalid event");
            if (!petEventDef.IsActive())
            {
                var view = MetaManager.instance.view.GetSubView<OverlaySubView>();
                var overlay = view.GetOpenedOverlay<UIPetIncubatorView>();
                if (overlay == null || !overlay.IsLastChance)
                    throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_SkipHat event not active");
            }

            var choices = gContext.Game.petEventManager.petEvoChoices;
            if (choices == null || choices.Length == 0 || choices.FirstOrDefault(choice => choice.rewards[0].specType == SpecType.EvoOutfitChoice) == null)
                throw new UnityException($"[PetEventGardenAISubControllerExt].HandleEvoReward_SkipHat no accessory choice");
            gContext.Game.petEventManager.eventPet.oAccId = null;
            gContext.Game.petEventManager.petEvoChoices = null;
            CopyEventPetToOwnedVersion(gContext);

            gContext.Game.ModelEventPetChoiceChanged?.Invoke(EventDataPool.instance.GetModelEventPetChoiceChangedData(SpecType.EvoOutfitChoice));
        }
    }
}
