/*
 * Runs the yard prestige: Prestige checks that the yard is fully upgraded, stores the prestige
 * rewards on the game, and records a 20-gem meta reward and a higher prestige count. It then shows
 * the loading screen and reloads the Yard scene. On each OnUpdate, once no scene is loading, a
 * reward cache is set and no ceremony is running, the ceremony coroutine starts. The ceremony
 * opens an overlay, waits for it to close, then plays confetti and a sound and grants each cached
 * reward with a fly-up animation. Clearing the cache and the coroutine handle at its end is what
 * stops the ceremony from starting again.
 */
using Miraren.Account;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.UI;
using Miraren.View;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class PrestigeYardAISubControllerExt
    {
        public static void OnUpdate(this PrestigeYardAISubController subController, LogicContext context, float deltaTime)
        {
            // Expects the context to be a YardLogicContext.
            YardLogicContext yContext = context as YardLogicContext;
            subController.OnUpdate_CheckIfStartPrestigeCeremony(yContext);
        }

        public static void Prestige(this PrestigeYardAISubController subController, LogicContext context)
        {
            YardLogicContext yContext = context as YardLogicContext;
            if (!yContext.Game.IsYardFullyUpgraded())
            {
                throw new UnityException("[PrestigeYardAISubControllerExt].Prestige Not fully upgraded");
            }
            LootChest[] rewards = yContext.Game.GetPrestigeRewards();
            // The cached rewards are what later starts the ceremony in
            // OnUpdate_CheckIfStartPrestigeCeremony.
            yContext.Game.SetPrestigeRewardCache(rewards);

            PlayerData playerData = MetaManager.instance.GetSubManager<PlayerDataSubManager>().GetDbPlayer().playerData;
            playerData.metaSave.cachedYardPrestigeReward = new[] { LootChest.ChestGems(20) };
            PlayerStatsManager playerStat = playerData.metaSave.playerStatsManager;
            int prestigeCount = playerStat.GetPlayerStat(PlayerStat.YardPrestigeCount, defaultValue: 0);
            playerStat.SetPlayerStat(PlayerStat.YardPrestigeCount, prestigeCount + 1);

            yContext.View.StartCoroutine(PlayPrestige(yContext));
        }

        static private IEnumerator PlayPrestige(YardLogicContext context)
        {
            MetaManager.instance.skySceneManager.LoadingStart("YARD-PRESTIGE-MOVE");
            // Waits one frame after starting the loading screen before switching the scene.
            yield return null;
            MetaManager.instance.skySceneManager.SetSkyScene(SkyScene.Yard, true);
        }

        static private void OnUpdate_CheckIfStartPrestigeCeremony(this PrestigeYardAISubController subController, YardLogicContext yContext)
        {
            if (MetaManager.instance.skySceneManager.isLoading)
            {
                return;
            }
            if (yContext.Game.GetPrestigeRewardCache() == null)
            {
                return;
            }
            // The stored coroutine handle keeps a second ceremony from starting while one is
            // running; it is reset at the end of the ceremony.
            if (subController.CeremonyCoroutine != null)
            {
                return;
            }
            subController.CeremonyCoroutine = yContext.View.StartCoroutine(PlayPrestigeCeremony(subController, yContext));
        }

        static private IEnumerator PlayPrestigeCeremony(this PrestigeYardAISubController subController, YardLogicContext context)
        {
            // check if also need to do prestige ceremoney
            if (!context.View.IsViewDisplayed)
            {
                // ensure we're in the field view
                context.View.ViewEventGameViewStateChangeRequested?.Invoke(
                    EventDataPool.instance.GetViewEventGameViewStateChangeRequestedData(GameViewState.Field));
            }
            
            LootChest[] rewards = context.Game.GetPrestigeRewardCache();
            SkyAssetPrefab ceremonyPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "yardgame/ui/prestige/prefabs", "YardPrestigeCeremonyView");
            OverlaySubView overlayView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            YardPrestigeCeremonyView ceremonyView = overlayView.Create<YardPrestigeCeremonyView>(ceremonyPrefab); 
            ceremonyView.Initialize(context.Game, context.View, rewards);
            overlayView.Open(ceremonyView);

            // Reward positions are read one frame after the overlay opens.
            yield return null;
            Camera cam = ceremonyView.GetCanvas().worldCamera;
            List<Vector3> rewardPosList = null;
            if (rewards != null)
            {
                rewardPosList = new List<Vector3>();
                for (int i = 0; i < rewards.Length; ++i)
                {
                    UIChestInfo chestInfo = ceremonyView.GetRewardView(i);
                    // Converts each reward view's world position to a screen point with the canvas
                    // camera. It uses the ceremony view's own position when there is no view for
                    // that index.
                    var pos = cam.WorldToScreenPoint((chestInfo == null) ? ceremonyView.transform.position : chestInfo.transform.position);
                    rewardPosList.Add(pos);
                }
            }

            // Rewards are only granted after the player has closed the ceremony overlay.
            while (ceremonyView.IsOpen)
            {
                yield return null;
            }

            SkyAssetPrefab confettiPrefab = new SkyAssetPrefab(AssetLoadType.Addressable, "coregame/vfx/prefabs", "VFX_PrestigeConfetti");
            GameObject confettiObject = confettiPrefab.Instantiate();
            confettiObject.transform.SetParent(context.View.worldParent, false);
            AudioUtil.PlaySound("SFX_Prestige");

            if (rewards != null)
            {
                LootGainSubView lootGainSubView = MetaManager.instance.view.GetSubView<LootGainSubView>();
                for (int i = 0; i < rewards.Length; ++i)
                {
                    LootChest choice = rewards[i];
                    context.Game.GrantLoot(choice, AnalyticsSource.AssetYard_Prestige);
                    // rewardPosList has one entry per reward, in the same order, so index i gives
                    // the start point of the matching fly-up.
                    lootGainSubView.FlyUpLoot(context.Game, context.View, choice, rewardPosList[i]);
                }
            }
            // Clearing the cache stops OnUpdate from starting the ceremony again.
            context.Game.SetPrestigeRewardCache(null);
            subController.CeremonyCoroutine = null;
        }
    }
}
