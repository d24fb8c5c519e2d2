/*
 * Fills and refreshes the info overlay for one neighbor: a dressing room of its two avatars,
 * action buttons that depend on the invitation state, and a countdown for the active invitation.
 * The dressing room pulls avatars through GetAvatarByIndex, where index 0 maps to the first avatar
 * and any other index maps to the second. Button clicks are passed on as view events or through
 * the view's invite callback. When the neighbor model changes, the view closes if this neighbor
 * became the invited one and re-initializes if it became the waiting one.
 */
using System;
using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View
{
    public static class NeighborInfoViewExt
    {
        /// <summary>
        /// The dressing room variant follows the outfit gear config, and the null-conditional skips
        /// setup when no child component is obtained. Buttons and timer are rebuilt after it on
        /// every call.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, NeighborInfoView infoView, Neighbor neighbor)
        {
            if (ConfigUtilExt.IsGear_Outfit())
            {
                var dressingRoomView_Outfit = infoView.anchorDressingRoom.AddOrGetChild<OutfitDressingRoomView>();
                dressingRoomView_Outfit?.Initialize(game, gameView, infoView.GetAvatarByIndex);
            }
            else
            {
                var dressingRoomView = infoView.anchorDressingRoom.AddOrGetChild<AvatarDressingRoomView>();
                dressingRoomView?.Initialize(game, gameView, infoView.GetAvatarByIndex);
            }
            
            InitializeButtons(game, gameView, infoView);
            UpdateTimer(game, gameView, infoView);
        }
        
        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, NeighborInfoView infoView)
        {
            UpdateTimer(game, gameView, infoView);
        }
        
        /// <summary>
        /// Only fires when a neighbor is waiting, so closing the view in any other state raises no
        /// event.
        /// </summary>
        public static void OnClose(GardenGame game, GardenGameView gameView, NeighborInfoView infoView)
        {
            if (game.avatarManager.waitingNeighbor != null)
            {
                gameView.ViewEventNeighborSkipExtendInvite?.Invoke(EventDataPool.instance.GetViewEventNeighborSkipExtendInviteData());
            }
        }
        
        public static void OnInviteButtonClick(GardenGame game, GardenGameView gameView, NeighborInfoView infoView)
        {
            infoView.onInviteRequested?.Invoke();
        }
        
        public static void OnExtendButtonClick(GardenGame game, GardenGameView gameView, NeighborInfoView infoView)
        {
            gameView.ViewEventNeighborExtendInvite?.Invoke(EventDataPool.instance.GetViewEventNeighborExtendInviteData());
        }

        public static void OnModelEventNeighborUpdated(GardenGame game, GardenGameView gameView, NeighborInfoView infoView, ModelEventNeighborUpdatedData eventData)
        {
            // Compares references with the new and waiting neighbors. Becoming the invited
            // neighbor closes the view, and becoming the waiting one rebuilds it with the Extend
            // button. Other updates leave it untouched.
            if (eventData.newNeighbor == infoView.Neighbor)
            {
                infoView.RequestClose();
            }
            else if (eventData.newWaitingNeighbor == infoView.Neighbor)
            {
                Initialize(game, gameView, infoView, infoView.Neighbor);
            }
        }
        
        /// <summary>
        /// Returns null when the view has no neighbor. Any index other than 0, including negative
        /// ones, picks the second avatar.
        /// </summary>
        public static Avatar GetAvatarByIndex(GardenGame game, GardenGameView gameView, NeighborInfoView infoView, int avatarIndex)
        {
            if (infoView.Neighbor != null)
            {
                return avatarIndex == 0 ? infoView.Neighbor.neighbor01 : infoView.Neighbor.neighbor02;
            }
            return null;
        }
        
        /// <summary>
        /// Layout traced: the invited neighbor hides the panel, and a waiting one shows only
        /// Extend. Otherwise an ads-type cost shows Ads, a missing cost or one with zero or fewer
        /// drops shows Free, and any positive cost shows Cost with that price. Nothing changes when
        /// the view has no neighbor.
        /// </summary>
        private static void InitializeButtons(GardenGame game, GardenGameView gameView, NeighborInfoView infoView)
        {
            if (infoView.Neighbor != null)
            {
                if (game.avatarManager.invNeighbor == infoView.Neighbor)
                {
                    infoView.buttonsPanel.SetActive(false);
                }
                else
                {
                    infoView.buttonsPanel.SetActive(true);
                    
                    if (game.avatarManager.waitingNeighbor == infoView.Neighbor)
                    {
                        infoView.buttonFree.gameObject.SetActive(false);
                        infoView.buttonCost.gameObject.SetActive(false);
                        infoView.buttonAds.gameObject.SetActive(false);
                        infoView.buttonExtend.gameObject.SetActive(true);
                        
                        infoView.buttonExtend.Initialize(game, gameView, LootChestExt.ChestWatchAds);
                        // Converts the total extend seconds to minutes for the label: 1800 seconds
                        // gives 30 and 90 seconds gives 1.5, printed with at most one decimal.
                        var extendTime = AvatarGardenAISubControllerExt.GetExtendInviteTotalSec() / 60f;
                        var text = new StringParamLoc(ScriptLocalization.Perks.ValueAddTime, string.Format("{0:0.#}", extendTime));
                        infoView.buttonExtend.GetButtonText().SetText(text, true);
                    }
                    else
                    {
                        infoView.buttonExtend.gameObject.SetActive(false);
                        
                        var cost = infoView.Neighbor.cost;
                        // The ads check runs before the free check, so an ads-type cost shows the
                        // Ads button even when its drop count is zero.
                        if (cost != null && cost.specType == SpecType.AdsDoubleLootMultiplier)
                        {
                            infoView.buttonFree.gameObject.SetActive(false);
                            infoView.buttonCost.gameObject.SetActive(false);
                            infoView.buttonAds.gameObject.SetActive(true);
                            
                            infoView.buttonAds.Initialize(game, gameView, LootChestExt.ChestWatchAds);
                        }
                        else if (cost == null || cost.dropCount <= IdleNum.zero)
                        {
                            infoView.buttonFree.gameObject.SetActive(true);
                            infoView.buttonCost.gameObject.SetActive(false);
                            infoView.buttonAds.gameObject.SetActive(false);
                        }
                        else
                        {
                            infoView.buttonFree.gameObject.SetActive(false);
                            infoView.buttonCost.gameObject.SetActive(true);
                            infoView.buttonAds.gameObject.SetActive(false);
                            
                            infoView.buttonCost.Initialize(game, gameView, cost);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// The active flags are checked before calling SetActive, so the panel only toggles on a
        /// change. The timer shows whenever the invite end time is still ahead, whichever neighbor
        /// this view holds.
        /// </summary>
        private static void UpdateTimer(GardenGame game, GardenGameView gameView, NeighborInfoView infoView)
        {
            var invLeftSec = game.avatarManager.invNeighborUntil.GetSecLeft();
            
            if (invLeftSec > 0)
            {
                if (!infoView.timerPanel.activeSelf)
                {
                    infoView.timerPanel.SetActive(true);
                }
                
                var invLeftTimeSpan = TimeSpan.FromSeconds(invLeftSec);
                infoView.activeTimerText.SetText(invLeftTimeSpan.GetTimeSpanString(TimeUtil.TimeSpanFormat.HM), true);
            }
            else
            {
                if (infoView.timerPanel.activeSelf)
                {
                    infoView.timerPanel.SetActive(false);
                }
            }
        }
    }
}
