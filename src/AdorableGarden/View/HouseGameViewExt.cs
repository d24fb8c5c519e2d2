/*
 * Tracks which house category, and which room index within each category, the house view shows,
 * and moves between them. OnInitialize sizes CurHouseIndex with one zero per non-None category. It
 * then opens the Request house, or the Event house when a challenge event has a challenge ready
 * for entry. SetDisplayHouseType is the single path for switching: a locked room shows an unlock
 * hint instead, a category change raises ViewEventHouseDisplayCategoryChanged, and a change within
 * the same category forwards the old and new index to the house sub view. GetHouseType combines
 * the current category with that category's remembered index.
 */
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    public static class HouseGameViewExt
    {
        public static void OnInitialize(HouseGame game, HouseGameView gameView)
        {
            gameView.CurHouseIndex.Clear();
            foreach (HouseCategory category in EnumUtil.GetValues<HouseCategory>())
            {
                if (category == HouseCategory.None)
                {
                    continue;
                }

                // Every remembered index starts at 0, so each category first opens its first room.
                gameView.CurHouseIndex.Add(0);
            }

            var displayHouseType = HouseType.Request;
            // The Event house is chosen only when the challenge house is unlocked and the
            // currently active event has a challenge ready for entry. Otherwise the Request house
            // stays selected.
            if (ChallengeHouseAISubControllerExt.IsChallengeHouseUnlocked(game))
            {
                HouseChallengeEventDef curEvent = HouseChallengeEventDef.GetCurActive();
                HouseChallengeDef readyChallenge = curEvent?.GetHouseChallengeDefReadyForEntry();
                if (curEvent != null && readyChallenge != null)
                {
                    displayHouseType = HouseType.Event;
                }
            }
            // ignoreLock is false, so a locked choice shows its unlock hint and keeps the previous
            // selection.
            SetDisplayHouseType(game, gameView, displayHouseType, false);
        }

        public static void OnUnload(HouseGame game, HouseGameView gameView)
        {
        }

        public static void OnViewDisplayChanged(HouseGame game, HouseGameView gameView, bool isDisplay)
        {
            // Only requests a switch to HouseType.Request, and SetDisplayHouseType does nothing if
            // that exact type is already the displayed one.
            if (isDisplay
                && gameView.GetHouseType().category == HouseCategory.Request
                && game.houseManager.GetHouse(HouseType.Request) == null
                && game.houseManager.houseOptions == null)
            {
                SetDisplayHouseType(game, gameView, HouseType.Request, false);
            }
        }

        public static HouseType GetHouseType(HouseGame game, HouseGameView gameView)
        {
            var houseType = GetCurHouseTypeByCategory(game, gameView, gameView.CurHouseCategory);

            return houseType;
        }

        public static HouseView HandleGetHouseView(HouseGame game, HouseGameView gameView, HouseType houseType)
        {
            HouseSubView subView = gameView.GetSubView<HouseSubView>();

            return subView.GetHouseView(houseType);
        }

        public static void SetDisplayHouseCategory(HouseGame game, HouseGameView gameView, HouseCategory houseCategory, bool ignoreLock)
        {
            // Choosing the category already shown does nothing, so its index is not reset.
            // Otherwise the category's remembered index is reused, and the safe areas are
            // refreshed after the switch.
            if (gameView.GetHouseType().category != houseCategory)
            {
                var houseType = GetCurHouseTypeByCategory(game, gameView, houseCategory);

                SetDisplayHouseType(game, gameView, houseType, ignoreLock);

                UISafeArea.ForceUpdateSafeAreas();
            }
        }

        public static void SetDisplayHouseType(HouseGame game, HouseGameView gameView, HouseType houseType, bool ignoreLock)
        {
            var prevHouseType = gameView.GetHouseType();
            // Selecting the type already displayed is a no-op: there is no lock check, no hint and
            // no event.
            if (prevHouseType != houseType)
            {
                bool allowDisplayRoom = true;

                // ignoreLock bypasses the unlock check. The category and index are stored before
                // the event or index-change notification fires, so handlers that call GetHouseType
                // already see the new type.
                if (game.IsRoomUnlocked(houseType) || ignoreLock)
                {
                    gameView.CurHouseCategory = houseType.category;
                    gameView.CurHouseIndex[(int)houseType.category] = houseType.index;
                }
                else
                {
                    // For a locked room, the selection stays unchanged and a hint may be shown
                    // instead.
                    var sysText = MetaManager.instance.view.GetSubView<SystemTextSubView>();

                    string txt = null;
                    switch (houseType.category)
                    {
                        case HouseCategory.OurRoom:
                            // An OurRoom index of 0 or below gets the fixed how-to-unlock text. A
                            // higher index gets the chapter-based text only when its unlock
                            // chapter exists; otherwise no hint is shown.
                            if (houseType.index <= 0)
                            {
                                txt = ScriptLocalization.House.HowToUnlockOurs;
                            }
                            else
                            {
                                int unlockAtMainChapter = game.GetHouseUnlockAtMainChapter(houseType);
                                if (ChapterTemplate.GetChapterByIndex(unlockAtMainChapter) != null)
                                {
                                    var playerStat = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CompletedChapter, 0);
                                    // Both numbers are passed one-based. For example, unlock
                                    // chapter 4 with 2 completed chapters passes 5 and 3.
                                    txt = new StringParamLoc(ScriptLocalization.Garden.UnlocksAtGardenNum, unlockAtMainChapter + 1, playerStat + 1);
                                }
                            }
                            break;
                        case HouseCategory.Challenge:
                            {
                                int compChapter = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.CompletedChapter, 0);
                                // Only the first out value is used, and it is passed one-based
                                // like in the OurRoom case.
                                ChallengeHouseAISubControllerExt.GetChallengeHouseUnlocksAt(out int unlockEventGarden, out _, out _);
                                txt = new StringParamLoc(ScriptLocalization.Garden.UnlocksAtGardenNum, unlockEventGarden + 1, compChapter + 1);
                            }
                            break;
                        default:
                            break;
                    }

                    // Other locked categories produce no text, so nothing is shown, but the switch
                    // is still refused.
                    if (!string.IsNullOrEmpty(txt))
                    {
                        sysText.ShowSystemText(txt, -1);
                    }


                    allowDisplayRoom = false;
                }

                if (allowDisplayRoom)
                {
                    // A category change is broadcast as an event carrying the previous and new
                    // category. An index change within the same category goes straight to the
                    // house sub view through OnHouseIndexChanged.
                    if (prevHouseType.category != houseType.category)
                    {
                        var eventData = EventDataPool.instance.GetViewEventHouseDisplayCategoryChangedData(prevHouseType.category, houseType.category);
                        gameView.ViewEventHouseDisplayCategoryChanged?.Invoke(eventData);
                    }
                    else
                    {
                        gameView.OnHouseIndexChanged(houseType.category, prevHouseType.index, houseType.index);
                    }
                }
            }
        }

        public static void OnHouseIndexChanged(HouseGame game, HouseGameView gameView, HouseCategory category, int oldIndex, int newIndex)
        {
            HouseSubView subView = gameView.GetSubView<HouseSubView>();

            subView.OnHouseIndexChanged(category, oldIndex, newIndex);
        }

        public static HouseType GetCurHouseTypeByCategory(HouseGame game, HouseGameView gameView, HouseCategory category)
        {
            // CurHouseIndex is indexed by the category enum's integer value.
            return new HouseType(category, gameView.CurHouseIndex[(int)category]);
        }

        public static void OnViewEventSetDisplayHouseType(HouseGame game, HouseGameView gameView, ViewEventSetDisplayHouseTypeData eventData)
        {
            SetDisplayHouseType(game, gameView, eventData.houseType, eventData.ignoreLock);
        }
    }
}
