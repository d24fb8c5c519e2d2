/*
 * Drives the star alpaca special-guest button, which sits under the HUD promote button. It shows a
 * countdown while the guest's unit is in its treasure-finding state, and it holds the reward slots
 * that collected items fly into. OnInitialize reparents the view and sets the bar's range, and
 * OnUpdate then refreshes the timer on each call through UpdateTimer. Both do nothing more when no
 * unit with the star alpaca template exists. SetReward fills one slot by index for the
 * collect-item overlay, and WaitForLootReceiveDone lets a coroutine wait until the IsReceivingLoot
 * flag, set during a loot flight, is cleared.
 */
using System;
using System.Collections;
using Miraren.TravellersCafe.EventsData;
using TimeSpan = System.TimeSpan;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class SpecialGuestStarAlpacaButtonViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView)
        {
            var hud = gameView.GetSubView<HeadsUpDisplaySubView>();
            // Passing false keeps the button's local position, rotation and scale instead of its
            // world placement, so it sits relative to the promote button.
            buttonView.transform.SetParent(hud.promoteButton.transform, false);

            // Reparenting runs before this check, so the button is attached to the HUD even when
            // the guest is absent.
            var typeDef = game.GetUnitByTemplateId("StarAlpacaSpecialUnitData");
            if (typeDef == null)
            {
                return; // special guest is not playing
            }

            // initialize timer bar
            buttonView.timerBar.UpdateMaxValue(0, 60f, true);
            UpdateTimer(game, gameView, buttonView, typeDef.unitState);
        }
        public static void OnUpdate(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView, float deltaTime)
        {
            var typeDef = game.GetUnitByTemplateId("StarAlpacaSpecialUnitData");
            if (typeDef == null)
            {
                return; // special guest is not playing
            }

            UpdateTimer(game, gameView, buttonView, typeDef.unitState);
        }
        public static void OnUnload(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView)
        {
            // Unloads each reward slot that SetReward may have initialised.
            foreach (var rewardView in buttonView.itemReceivers)
            {
                rewardView.Unload();
            }
        }

        public static void OnButtonClick(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView)
        {

        }

        private static void UpdateTimer(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView, UnitState unitState)
        {
            // Only the treasure-finding state carries a countdown; any other state shows a zero
            // time and an empty bar.
            if (unitState is UnitStateStarAlpacaFindTreasures unitStarAlpacaHide)
            {
                // Negative remaining time is clamped to 0, so the text never shows a negative
                // span.
                var secLeft = Mathf.Max(0, unitStarAlpacaHide.secLeft);

                var time = TimeSpan.FromSeconds(secLeft);
                buttonView.timerText.SetText(TimeUtil.GetTimeSpanString(time,
                    TimeUtil.TimeSpanFormat.Min_SecColon_min02));
                buttonView.timerBar.UpdateValue(0, secLeft, true);

                // Under ten seconds the fill and text switch to the danger colour; for example,
                // secLeft 9.5 gives danger colours and 10 gives the normal ones.
                if (secLeft < 10)
                {
                    buttonView.timerFill.color = buttonView.timerDangerColor;
                    buttonView.timerText.SetColor(buttonView.timerDangerColor);
                }
                else
                {
                    buttonView.timerFill.color = buttonView.timerColor;
                    buttonView.timerText.SetColor(Color.white);
                }
            }
            else
            {
                buttonView.timerText.SetText(TimeUtil.GetTimeSpanString(TimeSpan.Zero,
                    TimeUtil.TimeSpanFormat.Min_SecColon_min02));
                buttonView.timerBar.UpdateValue(0, 0, true);
                buttonView.timerFill.color = buttonView.timerColor;
            }
        }

        private static void OnModelEventUnitStateChanged(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView,
            ModelEventUnitStateChangedData eventData)
        {
        }

        public static SpecialGuestStarAlpacaItemReceiver SetReward(CoreGame game, CoreGameView gameView, SpecialGuestStarAlpacaButtonView buttonView,
            LootData.Chest rewardChest, int rewardIndex)
        {
            // Returns null when there is no slot array or the index is at or past its end.
            if (buttonView.itemReceivers != null && rewardIndex < buttonView.itemReceivers.Length)
            {
                var displayer = buttonView.itemReceivers[rewardIndex];
                displayer.Initialize(game, gameView, rewardChest);
                return displayer;
            }

            return null;
        }

        public static IEnumerator WaitForLootReceiveDone(SpecialGuestStarAlpacaButtonView buttonView)
        {
            // Polls once per frame until the loot flight's end callback in the collect-item
            // overlay clears the flag.
            while (buttonView.IsReceivingLoot)
            {
                yield return null;
            }
        }
    }
}
