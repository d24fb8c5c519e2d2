/*
 * Runs the sanctuary's four growing pots as a per-slot state machine of can-grow, growing and
 * can-harvest states. Each state is rebuilt from two values kept in the pot decor slot's data
 * store: the grown item id and the start time in Unix seconds. A periodic refresh derives or
 * advances each pot's state from those values and server time, while the per-frame update consumes
 * at most one click flag and routes it to the seed menu, the speed-up dialog or a harvest.
 * GrowItem, HarvestItem, InstantGrow and WatchAdsToSpeedUpGrow change the stored values first,
 * then either set the state directly or clear it and call the refresh so it is rebuilt. Both
 * updates do nothing while the sanctuary room is locked, and the pot actions throw UnityException
 * with a short code when their checks fail.
 */
using System;
using System.Collections.Generic;
using FixMath.NET;
using I2.Loc;
using Miraren.Ads;
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    public static class SanctuaryPotAISubControllerExtension
    {
        /// <summary>
        /// Data-store keys under which each pot decor slot keeps its grow record; the stored item
        /// id and start time are what UpdateDecorSlotState rebuilds states from.
        /// </summary>
        private const string KEY_GROWING_ITEM_ID = "GROWING_ITEM_ID";
        /// <summary>
        /// Stored as Unix seconds; 0 (the epoch) means no start, and it is also written to force a
        /// pot to count as fully grown.
        /// </summary>
        private const string KEY_GROWING_START_AT = "GROWING_START_AT";
        private const string KEY_POT_EXTRA_MISS_STREAK = "GROW_POT_EXTRA_MISS_STREAK";

        /// <summary>
        /// Lazily filled by GetPotDecorSlotIds with the four pot slot ids from settings and then
        /// reused for the life of the process, so settings read later are not picked up.
        /// </summary>
        private static List<string> potDecorSlotIds_;
        /// <summary>
        /// Per-frame entry point; it only handles pending clicks, while state advancement happens
        /// in OnUpdateFourFPS.
        /// </summary>
        public static void OnUpdate(GameLogicContext context, SanctuaryPotAISubController controller, float deltaTime)
        {
            OnUpdateCheckDecorSlotClick(context, controller, deltaTime);
        }

        /// <summary>
        /// Refreshes every pot's state from its stored values and server time. It is also called
        /// directly after harvests and speed-ups so the change shows at once instead of on the next
        /// periodic call.
        /// </summary>
        public static void OnUpdateFourFPS(SanctuaryPotAISubController subController, GameLogicContext context)
        {
            if(false == context.game.IsRoomUnlocked(CoreGameSettings.GetSettings().sanctuaryRoomId))
                return;
            
            foreach(string potDecorSlotId in GetPotDecorSlotIds())
            {
                var decor = context.game.GetDecorSlot(potDecorSlotId);

                // Each pot is refreshed on its own; a slot that is not found is ignored by
                // UpdateDecorSlotState.
                UpdateDecorSlotState(decor);
            }

        }

        /// <summary>
        /// Two cases. A pot with no state, or a state outside the three grow states, gets a fresh
        /// state derived from storage; a Growing pot is promoted to CanHarvest once its time is up.
        /// CanGrow and CanHarvest states are left as they are, so code that changes the stored
        /// values under them must clear the state with SetDecorSlotState(null) to get it rebuilt.
        /// </summary>
        private static void UpdateDecorSlotState(DecorSlot potDecorSlot)
        {
            if(null == potDecorSlot) return;

            // Pots without player decor keep whatever state they already have.
            if(false == potDecorSlot.IsHasPlayerDecorUnlocked())
                return;

            if(null == potDecorSlot.decorSlotState || false == potDecorSlot.decorSlotState is DecorSlotStateCanGrow && false == potDecorSlot.decorSlotState is DecorSlotStateCanHarvest && false == potDecorSlot.decorSlotState is DecorSlotStateGrowing)
            {
                var growItemId = GetPotGrowingItemId(potDecorSlot);
                var growItem = ItemData.GetItemById(growItemId) as GrowItemData;
                
                // A stored id that no longer resolves to a GrowItemData is wiped, so the pot falls
                // back to CanGrow instead of staying stuck.
                if(null != growItemId && null == growItem)
                    SetPotGrowingItemId(potDecorSlot, null);

                if(null == growItem)
                {
                    potDecorSlot.SetDecorSlotState(new DecorSlotStateCanGrow());
                    return;
                }
                
                var startAt = GetPotGrowingStartAt(potDecorSlot);
                // Example: start at 12:00:00, growSec 600, server time 12:04:00 gives 240 s
                // passed, so the pot becomes Growing with growUntil 12:10:00; at 12:10:00 or later
                // it becomes CanHarvest.
                var passedSec = ServerTimeSubManager.serverTimeUtc - startAt;
                if(passedSec.TotalSeconds >= growItem.growSec)
                {
                    potDecorSlot.SetDecorSlotState(new DecorSlotStateCanHarvest()
                    {
                        growItemId = growItem.templateId
                    });
                }
                else
                {
                    potDecorSlot.SetDecorSlotState(new DecorSlotStateGrowing()
                    {
                        growItemId = growItem.templateId,
                        growUntil = startAt.AddSeconds(growItem.growSec)
                    });
                }
            }
            else if(null != potDecorSlot.decorSlotState && potDecorSlot.decorSlotState is DecorSlotStateGrowing)
            {
                var growing = potDecorSlot.decorSlotState as DecorSlotStateGrowing;
                var growItemId = GetPotGrowingItemId(potDecorSlot);
                var startAt = GetPotGrowingStartAt(potDecorSlot);
                var growItem = ItemData.GetItemById(growItemId) as GrowItemData;

                // The state must describe the same item as the data store; a disagreement is
                // logged and thrown rather than resolved by picking one.
                if(growItemId != growing.growItemId)
                {
                    SkyDebug.Log("[SanctuaryPotAISubControllerExtention].UpdateDecorSlotState expected: " + growItemId + " got: " + growing.growItemId);
                    throw new UnityEngine.UnityException("[SanctuaryPotAISubControllerExtension].UpdateDecorSlotState Mismatch Grow Id");
                }

                // Time is measured from the stored start, not from growUntil, so an instant grow
                // that resets the start to the epoch takes effect here even though the state still
                // holds its old growUntil.
                if((ServerTimeSubManager.serverTimeUtc - startAt).TotalSeconds >= growItem.growSec)
                {
                    potDecorSlot.SetDecorSlotState(new DecorSlotStateCanHarvest()
                    {
                        growItemId = growItem.templateId
                    });
                }
            }
        }

        /// <summary>
        /// Finds the first pot whose current state carries a click flag, clears the flag so it
        /// fires once, acts on it and returns. At most one click is handled per frame; pots later
        /// in the list wait for the next frame.
        /// </summary>
        private static void OnUpdateCheckDecorSlotClick(GameLogicContext context, SanctuaryPotAISubController controller, float deltaTime)
        {

            if(false == context.game.IsRoomUnlocked(CoreGameSettings.GetSettings().sanctuaryRoomId))
                return;
            
            foreach(string potDecorSlotId in GetPotDecorSlotIds())
            {
                var decor = context.game.GetDecorSlot(potDecorSlotId);

                if(false == decor.IsHasPlayerDecorUnlocked()) continue;

                if(decor?.decorSlotState is DecorSlotStateCanGrow // clicked 
                    && (decor.decorSlotState as DecorSlotStateCanGrow).isClicked)
                {
                    // just consume it
                    (decor.decorSlotState as DecorSlotStateCanGrow).isClicked = false;
                    // Empty pot clicked: open the menu for choosing what to grow.
                    OpenGrowItemMenuOverlay(context, controller, potDecorSlotId);
                    return;
                }
                else if(decor?.decorSlotState is DecorSlotStateGrowing
                    && (decor.decorSlotState as DecorSlotStateGrowing).isClicked)
                {
                    // just consume it
                    (decor.decorSlotState as DecorSlotStateGrowing).isClicked = false;
                    // Growing pot clicked: open the speed-up dialog with the state's cached finish
                    // time.
                    OpenSpeedUpActionDialog(context, controller, potDecorSlotId, (decor.decorSlotState as DecorSlotStateGrowing).growUntil);
                    return;
                }
                else if(decor?.decorSlotState is DecorSlotStateCanHarvest
                    && (decor.decorSlotState as DecorSlotStateCanHarvest).isClicked)
                {
                    // just consume it
                    (decor.decorSlotState as DecorSlotStateCanHarvest).isClicked = false;
                    
                    // Ready pot clicked: harvest only when the barn holds fewer items than the
                    // perk-based limit. For example, with a limit of 20, 19 stored items harvests,
                    // while 20 shows the barn-full warning; HarvestItem repeats this check and
                    // throws if it fails.
                    int maxAllowedItems = context.game.CountPerkValue(SpecType.Miraren_Sanctuary_BarnStorageCount, null).RoundToInt();

                    if(context.game.GetAllBarnItemCount() < maxAllowedItems)
                    {
                        HarvestItem(context.ai.GetSubController<SanctuaryPotAISubController>(), context, potDecorSlotId, true);
                    }
                    else
                    {
                        SanctuaryBarnViewUtil.OpenBarnFullWarningDialog(context.game, context.view);
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// The list runs from pot 1 to pot 4, which is also the order in which clicks are scanned.
        /// </summary>
        private static List<string> GetPotDecorSlotIds()
        {

            if(null == potDecorSlotIds_)
            {
                var settings = CoreGameSettings.GetSettings();
                potDecorSlotIds_ = new List<string>()
                {
                    settings.sanctuaryPot1DecorSlotId,
                    settings.sanctuaryPot2DecorSlotId,
                    settings.sanctuaryPot3DecorSlotId,
                    settings.sanctuaryPot4DecorSlotId,
                };
            }

            return potDecorSlotIds_;
        }

        private static bool IsPotDecorSlotId(string decorSlotId)
        {
            var settings = CoreGameSettings.GetSettings();
            return GetPotDecorSlotIds().Contains(decorSlotId);
        }
        /// <summary>
        /// Shared guard for the pot actions: the slot must exist, be one of the four pot slots and
        /// have player decor unlocked. Failures are logged with the calling function's name and
        /// thrown as UnityException with a short code, so callers get an exception rather than a
        /// return value.
        /// </summary>
        private static void StandardPotChecks(string functionName, SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId)
        {
            var potDecorSlot = context.game.GetDecorSlot(potDecorSlotId);

            if(null == potDecorSlot)
            {
                SkyDebug.Log("[SanctuaryAISubControllerExtension]." + functionName + " Invalid DecorSlot: " + potDecorSlotId);
                throw new UnityException("InvalidDecorSlot");
            }

            if(false == IsPotDecorSlotId(potDecorSlotId))
            {
                SkyDebug.Log("[SanctuaryAISubControllerExtension]." + functionName + " Invalid DecorSlot: " + potDecorSlotId);
                throw new UnityException("InvalidDecorSlot");
            }

            if(false == potDecorSlot.IsHasPlayerDecorUnlocked())
            {
                SkyDebug.Log("[SanctuaryAISubControllerExtension]." + functionName + " DecorSlot does not have decor yet " + potDecorSlotId);
                throw new UnityException("NeedsDecor");
            }
        }

        /// <summary>
        /// Plants an item in an empty pot. Checks run in this order: pot validity, pot empty (null
        /// or empty stored id), item is a GrowItemData, star perk value rounded to a whole number
        /// is at least starsReq, and the plant cost is affordable; the first failure throws.
        /// </summary>
        public static void GrowItem(SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId, string growItemId)
        {
            var decor = context.game.GetDecorSlot(potDecorSlotId);

            StandardPotChecks("GrowItem", subController, context, potDecorSlotId);

            var curGrowId = GetPotGrowingItemId(decor);

            if(false == string.IsNullOrEmpty(curGrowId))
            {
                SkyDebug.Log("[SanctuaryAISubControllerExtension].GrowItem pot still have item: " + curGrowId);
                throw new UnityException("NotEmpty");
            }

            var growItemData = ItemData.GetItemById(growItemId) as GrowItemData;

            if(null == growItemData)
            {
                SkyDebug.Log("[SanctuaryAISubControllerExtension].GrowItem invalid grow item: " + growItemId);
                throw new UnityException("InvalidGrowItem");
            }

            int requiredStars = growItemData.starsReq;
            var totalPlayerStars = context.game.CountPerkValue(SpecType.Star, null);

            // Example: a star value of 11.6 rounds to 12 and meets a requirement of 12.
            if(totalPlayerStars.RoundToLong() < requiredStars)
            {
                SkyDebug.Log(string.Format("[SanctuaryAISubControllerExtension].GrowItem growing: {0} requires: {1} stars but we only have {2}", growItemId, requiredStars, totalPlayerStars));
                throw new UnityException("InsufficientStars");
            }

            if(false == context.game.IsHaveEnough(growItemData.plantCost))
            {
                SkyDebug.Log(string.Format("[SanctuaryAISubControllerExtension].GrowItem growing: {0} requires: {1} we have insufficient", growItemId, growItemData.plantCost));
                throw new UnityException("InsufficientCost");
            }
            
            // Id and start time are written before the state so that a later rebuild from storage
            // reaches the same Growing state; growUntil is computed from server time just as a
            // rebuild would from the stored start.
            SetPotGrowingItemId(decor, growItemData.templateId);
            SetPotGrowingStartAt(decor, ServerTimeSubManager.serverTimeUtc);
            decor.SetDecorSlotState(new DecorSlotStateGrowing()
            {
                growItemId = growItemData.templateId,
                growUntil = ServerTimeSubManager.serverTimeUtc.AddSeconds(growItemData.growSec)
            });
        }

        /// <summary>
        /// Collects a grown item. It validates the pot and item, refuses while the grow time has
        /// not passed, optionally checks barn space, and grants one to three copies. It then resets
        /// the pot's stored record and rebuilds its state, which becomes CanGrow. isVerifyBarnFull
        /// is false on the instant-grow path in OpenSpeedUpActionDialog, which skips the barn
        /// limit.
        /// </summary>
        public static void HarvestItem(SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId, bool isVerifyBarnFull)
        {
            var potDecorSlot = context.game.GetDecorSlot(potDecorSlotId);

            StandardPotChecks("HarvestItem", subController, context, potDecorSlotId);

            string growingItemId = GetPotGrowingItemId(potDecorSlot);
            var growingItemData = ItemData.GetItemById(growingItemId) as GrowItemData;

            if(null == growingItemData)
            {
                SkyDebug.Log("[SanctuaryPotAISubControllerExtension].HarvestItem Invalid Grow Item: " + growingItemId);
                throw new UnityException("InvalidGrowItem");
            }

            DateTimeOffset startAt = GetPotGrowingStartAt(potDecorSlot);
            var passedSec = (ServerTimeSubManager.serverTimeUtc - startAt);
            if(passedSec.TotalSeconds < growingItemData.growSec)
            {
                SkyDebug.Log("[SanctuaryPotAISubControllerExtension].HarvestItem Started At: " + startAt + " Sec Passed: " + (passedSec.TotalSeconds + " TimeRequired: " + growingItemData.growSec));
                throw new UnityException("StillGrowing");
            }

            if(isVerifyBarnFull)
            {
                int maxAllowedItems = context.game.CountPerkValue(SpecType.Miraren_Sanctuary_BarnStorageCount, null).RoundToInt();
                int barnItemCount = context.game.GetAllBarnItemCount();
                // Space is checked once, before granting, so a single free place is enough even
                // though up to three items can be granted below.
                if(barnItemCount >= maxAllowedItems)
                {
                    SkyDebug.Log("[SanctuaryPotAISubControllerExtension].HarvestItem BarnUsage: " + barnItemCount + "/" + maxAllowedItems);
                    throw new UnityException("BarnOutOfSpace");
                }
            }

            // A draw from the game's random source between zero and one picks the yield: up to
            // 0.25 gives 1, up to 0.70 gives 2, and above that gives 3. For example, 0.5 grants 2.
            var numOfItemDropped = Fix64Util.Range(context.game.Random, Fix64.Zero, Fix64.One);

            var loot = 1;
            if(numOfItemDropped <= Fix64Util.Percent(25))
                loot = 1;
            else if(numOfItemDropped <= Fix64Util.Percent(70))
                loot = 2;
            else loot = 3;
            
            // One chest holding a single item is granted loot times, with the pot as the source
            // object; the buff hook below receives that single-item chest once.
            var buffChest = LootData.Chest.ChestGrowItem(growingItemId, 1);
            for(int a = 0; a < loot; a++)
            {
                context.game.GrantLoot(buffChest, new TemplateObject[] { potDecorSlot }, null);
            }
            AudioTrigger.PlaySound(SoundId.SFX_ItemPickUp, 0);
            SpecialUnitsBuffManager.OnBuffClaimGrowPotItem(context, buffChest, potDecorSlot.templateId);

            // Clearing the id and resetting the start to the epoch empties the pot; nulling the
            // state lets the refresh call below rebuild it as CanGrow.
            SetPotGrowingItemId(potDecorSlot, null);
            SetPotGrowingStartAt(potDecorSlot, DateTimeOffset.FromUnixTimeSeconds(0));

            potDecorSlot.SetDecorSlotState(null);

            context.game.playerStatsManager.ModifyStats(PlayStats.GrowingItemHarvested, 1);

            OnUpdateFourFPS(subController, context);
        }

        /// <summary>
        /// Gems needed to finish the current grow now. The result is 0 when the pot is empty, holds
        /// an unknown item or is already done; otherwise it is the remaining seconds divided by
        /// secSpeedUpPerGem, rounded up. Example: growSec 600 with 100.5 s passed and
        /// secSpeedUpPerGem 60 gives 499.5 / 60 = 8.325, so 9 gems.
        /// </summary>
        public static int GetInstantGrowGemCost(SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId)
        {
            var decor = context.game.GetDecorSlot(potDecorSlotId);
            StandardPotChecks("GetInstantGrowGemCost", subController, context, potDecorSlotId);

            string growingItemId = GetPotGrowingItemId(decor);
            if(string.IsNullOrEmpty(growingItemId))
                return 0;

            var startAt = GetPotGrowingStartAt(decor);
            var growingItem = ItemData.GetItemById(growingItemId) as GrowItemData;
            if(null == growingItem)
                return 0;

            var passedSec = (ServerTimeSubManager.serverTimeUtc - startAt);
            if(passedSec.TotalSeconds >= growingItem.growSec)
                return 0;

            var settings = CoreGameSettings.GetSettings();
            return Mathf.CeilToInt((float)(growingItem.growSec - (float)passedSec.TotalSeconds) / settings.secSpeedUpPerGem);
        }
        /// <summary>
        /// The cost is taken before the start is reset, because afterwards it would be 0. Resetting
        /// the start to the epoch makes any growSec look elapsed, so the refresh turns the Growing
        /// state into CanHarvest; the gems are consumed after that. Affordability is not checked
        /// here; the dialog's gem action checks IsHaveEnough first.
        /// </summary>
        public static void InstantGrow(SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId)
        {
            var gemsNeeded = GetInstantGrowGemCost(subController, context, potDecorSlotId);
            // Nothing is charged or changed when the pot is empty, holds an unknown item or is
            // already grown.
            if(gemsNeeded <= 0) return;

            SetPotGrowingStartAt(context.game.GetDecorSlot(potDecorSlotId), DateTimeOffset.FromUnixTimeSeconds(0));

            OnUpdateFourFPS(subController, context);

            var cost = LootData.Chest.ChestGems(gemsNeeded);
            context.game.ConsumeCost(cost);
        }
        /// <summary>
        /// True only while a known item is still growing in this pot and the shared sanctuary ad
        /// speed-up count is above zero.
        /// </summary>
        public static bool IsCanWatchAdToSpeedUpGrow(SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId)
        {
            StandardPotChecks("IsCanWatchAdToSpeedUpCrafting", subController, context, potDecorSlotId);

            var decor = context.game.GetDecorSlot(potDecorSlotId);
            string growingItemId = GetPotGrowingItemId(decor);
            if(string.IsNullOrEmpty(growingItemId))
                return false;

            var startAt = GetPotGrowingStartAt(decor);
            var growingItem = ItemData.GetItemById(growingItemId) as GrowItemData;
            var passedSec = (ServerTimeSubManager.serverTimeUtc - startAt);
            if(passedSec.TotalSeconds >= growingItem.growSec)
                return false;

            return SanctuaryAISubControllerExtension.GetSanctuaryAdsSpeedUpCount(context.game) > 0;
        }

        /// <summary>
        /// Moving the stored start earlier by secSpeedUpPerAd seconds adds that much elapsed time.
        /// Example: growSec 600, 100 s passed and secSpeedUpPerAd 300 leave 200 s. The state is
        /// cleared because the Growing branch of UpdateDecorSlotState would keep its old growUntil;
        /// a rebuild derives a new growUntil, or CanHarvest, from the shifted start. The
        /// sanctuary-wide ad counter is updated last.
        /// </summary>
        public static void WatchAdsToSpeedUpGrow(SanctuaryPotAISubController subController, GameLogicContext context, string potDecorSlotId)
        {
            StandardPotChecks("WatchAdsToSpeedUpGrow", subController, context, potDecorSlotId);

            if(false == IsCanWatchAdToSpeedUpGrow(subController, context, potDecorSlotId))
                return;

            var decor = context.game.GetDecorSlot(potDecorSlotId);
            var startAt = GetPotGrowingStartAt(decor);

            var settings = CoreGameSettings.GetSettings();
            SetPotGrowingStartAt(decor, startAt.AddSeconds(-settings.secSpeedUpPerAd));

            decor.SetDecorSlotState(null);
            OnUpdateFourFPS(subController, context);
            
            SanctuaryAISubControllerExtension.OnSanctuaryWatchAdToSpeedUp(context.game);
        }

        /// <summary>
        /// Reads only the pots' current states without looking at server time, so a pot counts as
        /// harvestable here only after a refresh has promoted it.
        /// </summary>
        public static bool IsCanHarvestCached(CoreGame game)
        {
            var settings = CoreGameSettings.GetSettings();
            var decor1 = game.GetDecorSlot(settings.sanctuaryPot1DecorSlotId);
            var decor2 = game.GetDecorSlot(settings.sanctuaryPot2DecorSlotId);
            var decor3 = game.GetDecorSlot(settings.sanctuaryPot3DecorSlotId);
            var decor4 = game.GetDecorSlot(settings.sanctuaryPot4DecorSlotId);

            if(null != decor1.decorSlotState && decor1.decorSlotState is DecorSlotStateCanHarvest)
                return true;

            if(null != decor2.decorSlotState && decor2.decorSlotState is DecorSlotStateCanHarvest)
                return true;

            if(null != decor3.decorSlotState && decor3.decorSlotState is DecorSlotStateCanHarvest)
                return true;

            if(null != decor4.decorSlotState && decor4.decorSlotState is DecorSlotStateCanHarvest)
                return true;

            return false;
        }

        /// <summary>
        /// From the current Growing states and server time, returns the seconds until the first pot
        /// finishes along with that pot's item id, and the seconds until all growing pots finish.
        /// With nothing growing, the outputs stay null, int.MaxValue and 0. Example: pots with 30.4
        /// s and 119.6 s left give 30, the first pot's item and 120.
        /// </summary>
        public static void GetSecTillGrownCached(CoreGame game, out string firstItemId, out int firstDoneSec, out int allDoneSec)
        {
            firstItemId = null;
            firstDoneSec = int.MaxValue;
            // Starts at 0, so a Growing state whose growUntil has passed but not yet been
            // refreshed cannot make allDoneSec negative, while firstDoneSec can go below zero.
            int maxGrowSec = 0;

            var settings = CoreGameSettings.GetSettings();
            var decor1 = game.GetDecorSlot(settings.sanctuaryPot1DecorSlotId);
            var decor2 = game.GetDecorSlot(settings.sanctuaryPot2DecorSlotId);
            var decor3 = game.GetDecorSlot(settings.sanctuaryPot3DecorSlotId);
            var decor4 = game.GetDecorSlot(settings.sanctuaryPot4DecorSlotId);

            if(null != decor1.decorSlotState && decor1.decorSlotState is DecorSlotStateGrowing)
            {
                var growing = decor1.decorSlotState as DecorSlotStateGrowing;
                var left = growing.growUntil - ServerTimeSubManager.serverTimeUtc;

                maxGrowSec = Mathf.Max(maxGrowSec, (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero));
                // Compares the rounded best so far with the unrounded time left, so a best of 30
                // (from 30.4) is replaced by 29.8 but not by 30.2.
                if(firstDoneSec > left.TotalSeconds)
                {
                    firstDoneSec = (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero);
                    firstItemId = growing.growItemId;
                }
            }
            if(null != decor2.decorSlotState && decor2.decorSlotState is DecorSlotStateGrowing)
            {
                var growing = decor2.decorSlotState as DecorSlotStateGrowing;
                var left = growing.growUntil - ServerTimeSubManager.serverTimeUtc;

                maxGrowSec = Mathf.Max(maxGrowSec, (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero));
                if(firstDoneSec > left.TotalSeconds)
                {
                    firstDoneSec = (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero);
                    firstItemId = growing.growItemId;
                }
            }
            if(null != decor3.decorSlotState && decor3.decorSlotState is DecorSlotStateGrowing)
            {
                var growing = decor3.decorSlotState as DecorSlotStateGrowing;
                var left = growing.growUntil - ServerTimeSubManager.serverTimeUtc;

                maxGrowSec = Mathf.Max(maxGrowSec, (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero));
                if(firstDoneSec > left.TotalSeconds)
                {
                    firstDoneSec = (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero);
                    firstItemId = growing.growItemId;
                }
            }
            if(null != decor4.decorSlotState && decor4.decorSlotState is DecorSlotStateGrowing)
            {
                var growing = decor4.decorSlotState as DecorSlotStateGrowing;
                var left = growing.growUntil - ServerTimeSubManager.serverTimeUtc;

                maxGrowSec = Mathf.Max(maxGrowSec, (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero));
                if(firstDoneSec > left.TotalSeconds)
                {
                    firstDoneSec = (int)Math.Round(left.TotalSeconds, MidpointRounding.AwayFromZero);
                    firstItemId = growing.growItemId;
                }
            }

            allDoneSec = maxGrowSec;
        }

        /// <summary>
        /// Null when the pot holds nothing.
        /// </summary>
        public static string GetPotGrowingItemId(DecorSlot decorSlot)
        {
            return decorSlot.GetDataStoreValue<string>(KEY_GROWING_ITEM_ID, null);
        }
        public static void SetPotGrowingItemId(DecorSlot decorSlot, string growItemId)
        {
            decorSlot.SetDataStoreValue(KEY_GROWING_ITEM_ID, growItemId);
        }

        /// <summary>
        /// A missing value reads as 0, giving the Unix epoch, which makes any grow count as
        /// elapsed.
        /// </summary>
        public static DateTimeOffset GetPotGrowingStartAt(DecorSlot decorSlot)
        {
            return DateTimeOffset.FromUnixTimeSeconds(decorSlot.GetDataStoreValue<long>(KEY_GROWING_START_AT, 0));
        }

        public static void SetPotGrowingStartAt(DecorSlot decorSlot, DateTimeOffset startAt)
        {
            // Only whole seconds are kept; the fraction is dropped when written.
            decorSlot.SetDataStoreValue(KEY_GROWING_START_AT, startAt.ToUnixTimeSeconds());
        }

        /// <summary>
        /// Opens the speed-up dialog for a growing pot and does nothing if the pot's item is
        /// unknown. The callbacks run later from the dialog, so each one re-reads the slot and acts
        /// only if it is still Growing.
        /// </summary>
        private static void OpenSpeedUpActionDialog(GameLogicContext context, SanctuaryPotAISubController controller, string decorSlotId, DateTimeOffset endAt)
        {
            var potDecorSlot = context.game.GetDecorSlot(decorSlotId);
            string growingItemId = GetPotGrowingItemId(potDecorSlot);
            var growItemData = ItemData.GetItemById(growingItemId) as GrowItemData;
            if(null == growItemData)
                return;
            
            var ctrl = context.ai.GetSubController<SanctuaryPotAISubController>();
            bool isCanWatchAd = ctrl.IsCanWatchAdToSpeedUpGrow(decorSlotId);
            // A single gem chest is shared by the cost delegate and the store fallback; the cost
            // delegate rewrites its dropCount with the live cost each time it is called.
            var gemCost= LootData.Chest.ChestGems(0);

            ViewUtil.OpenSpeedUpActionDialog(context.game, context.view, growItemData.iconPrefab, endAt,
                isCanWatchAd,  CoreGameSettings.GetSettings().secSpeedUpPerAd,
                delegate()
                {
                    var gemsNeeded = ctrl.GetInstantGrowGemCost(decorSlotId);
                    gemCost.dropCount = gemsNeeded;
                    return gemCost;
                },
                delegate()
                {
                    // Gem action: if the player can pay the current cost, finish the grow and
                    // harvest right away with the barn check skipped; otherwise open the store for
                    // the shared gem chest.
                    var decorSlot = context.game.GetDecorSlot(decorSlotId);
                    if(null != decorSlot?.decorSlotState && decorSlot.decorSlotState is DecorSlotStateGrowing)
                    {
                        var instantGrowGemCost = LootData.Chest.ChestGems(ctrl.GetInstantGrowGemCost(decorSlotId));
                        if(context.game.IsHaveEnough(instantGrowGemCost))
                        {
                            ctrl.InstantGrow(decorSlotId);
                            HarvestItem(context.ai.GetSubController<SanctuaryPotAISubController>(), context, decorSlotId, false);
                        }
                        else
                            StoreOverlay.OpenStoreByChestWhenNotEnough(context.game, context.view, gemCost);
                    }
                }, delegate()
                {
                    // Ad action: the ad is shown only if a speed-up is still allowed, and the
                    // speed-up is applied only when the ad callback reports success; otherwise a
                    // try-again note is shown.
                    var decorSlot = context.game.GetDecorSlot(decorSlotId);
                    if(null != decorSlot?.decorSlotState && decorSlot.decorSlotState is DecorSlotStateGrowing)
                    {
                        if(ctrl.IsCanWatchAdToSpeedUpGrow(decorSlotId))
                        {
                            context.ai.WatchAd("SanctuaryPotSpeedUpGrow", SkyAdsCategory.SpeedUpProcess, delegate(bool result)
                            {
                                if(result) ctrl.WatchAdsToSpeedUpGrow(decorSlotId);
                            });
                        }
                        else
                        {
                            UIUtil.AddFloatingText(ScriptLocalization.Common.TryAgain);
                        }
                    }
                });
        }
        /// <summary>
        /// Opens or reuses the grow item menu overlay from the sanctuary UI asset group and hands
        /// it the clicked pot's slot id.
        /// </summary>
        private static void OpenGrowItemMenuOverlay(GameLogicContext context, SanctuaryPotAISubController controller, string decorSlotId)
        {
            var prefabPath = new SkyAssetPrefab(Miraren.AssetLoadType.SanctuaryUI, "sanctuary/ui/growitems/prefabs", "GrowItemMenuOverlay");
            var newUI = UIOverlayController.instance.CreateOrOpenOverlay<GrowItemMenuOverlay>(prefabPath, null);
            newUI.Initialize(context.game, context.view, decorSlotId, null);
        }
    }
}
