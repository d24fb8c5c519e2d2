/*
 * Runs a timed tap mini-game in an overlay. Flying items spawn from a schedule, taps wear them
 * down to zero hp for points, and the final score goes to the overlay's onGameDone. OnInitialize
 * resets the overlay's state and must run before OnOpen, which starts the PlayGame coroutine. Each
 * frame, that coroutine moves every active item in the pools, spawns items whose time has come,
 * optionally re-sorts them by height, refreshes the timer and starts the closing countdown. Live
 * items are kept in PlaneViews, keyed by schedule index, and are released to their pool when
 * destroyed or when their flight ends.
 */
namespace Miraren.TravellersCafe.View.LiveEvent.GachaPlanes
{
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.View;
    using Miraren.TravellersCafe.Audio;
    using Miraren.UI;
    using Miraren.UI.MetaUI;
    using Miraren.Util;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public static class SpecialGuestPlaneFoxOverlayController
    {
        public static SpecialGuestWatchAdsDialog OpenCollectRewardsDialog(CoreGame game, CoreGameView gameView, LootData.Chest reward, Action watchAdsCallback, Action noAdsCallback)
        {
            var collectRewardsDialog = SpecialGuestViewUtil.InstantiateWatchAdsDialog(game, gameView, new SkyAssetPrefab(AssetLoadType.RESOURCE, "liveevent/gacha/planes/prefabs", "PlaneFoxCollectRewardsDialog"));
            collectRewardsDialog.GetComponent<UIChest>().Initialize(game, gameView, reward);
            // The integer Range excludes its upper bound, so one of three description keys, 0 to
            // 2, is picked.
            int descIndex = UnityEngine.Random.Range(0, 3);
            string desc = new StringParamLoc($"LiveEvent/GachaPlanes/MiniGame/RewardDesc{descIndex}");
            collectRewardsDialog.descText.SetText(desc);
            collectRewardsDialog.AcceptedCallback = watchAdsCallback;
            collectRewardsDialog.RejectedCallback = noAdsCallback;
            collectRewardsDialog.Open();
            return collectRewardsDialog;
        }

        public static void OnInitialize(CoreGame game, CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay, UnitStatePlaneFoxGame unitState)
        {
            // The dictionary is reused and cleared, so a replay starts with no tracked items.
            if (overlay.PlaneViews == null)
            {
                overlay.PlaneViews = new Dictionary<int, FlyItemView>();
            }
            else
            {
                overlay.PlaneViews.Clear();
            }
            overlay.UnitState = unitState;
            overlay.NextSpawnIndex = 0;
            overlay.GameTimeLeft = unitState.totalGameSec;
            overlay.Score = 0;
            overlay.IsPaused = false;

            // Elapsed time is zero here, so only entries with spawnSec of zero or less appear at
            // once.
            SpawnItems(gameView, overlay, unitState);
            UpdateTimer(overlay);
        }

        public static void OnOpen(CoreGame game, CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay)
        {
            overlay.StartCoroutine(PlayGame(gameView, overlay));
        }

        private static void UpdateTimer(SpecialGuestPlaneFoxOverlay overlay)
        {
            float timeLeft = overlay.GameTimeLeft;
            // Time is clamped at zero for display, and the game is marked paused.
            if (timeLeft <= 0)
            {
                timeLeft = 0;
                overlay.IsPaused = true;
            }

            // Min caps the shown time at the game length.
            overlay.timer.SetTimeSpan(TimeSpan.FromSeconds(Mathf.Min(timeLeft, overlay.UnitState.totalGameSec)));
        }

        private static void SpawnItems(CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay, UnitStatePlaneFoxGame unitState)
        {
            List<PlaneSpawnData> planeSpawnData = unitState.planeSpawnData;
            if (overlay.NextSpawnIndex >= planeSpawnData.Count)
                return; // no more items to spawn

            // Elapsed time is the game length minus the time left; for example, 30 minus 27.5
            // gives 2.5, so pending entries with spawnSec up to 2.5 spawn now. The loop stops at
            // the first future entry, so an out-of-order entry waits until all entries before it
            // have spawned.
            float elapsedTime = overlay.UnitState.totalGameSec - overlay.GameTimeLeft;
            for (int i = overlay.NextSpawnIndex; i < planeSpawnData.Count; i++)
            {
                PlaneSpawnData spawnData = planeSpawnData[i];
                if (spawnData.spawnSec > elapsedTime)
                    break;

                SpawnFlyItem(gameView, overlay, spawnData, i);
                // Advancing the index after each spawn ensures each schedule entry spawns only
                // once.
                overlay.NextSpawnIndex = i + 1;
            }
        }

        private static void SpawnFlyItem(CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay, PlaneSpawnData spawnData, int index)
        {
            // planeType indexes planePools, and one of that type's pools is picked at random.
            FlyItemView flyItemView = CreateFromPool<FlyItemView>(overlay.planePools[spawnData.planeType].pools);
            // Keys are schedule indices, so each live item has a unique key until it is removed.
            overlay.PlaneViews.Add(index, flyItemView);
            flyItemView.Initialize(gameView, index, spawnData.planeType, spawnData.speed, spawnData.hp);
            // Assigning replaces the handlers a pooled view kept from its last flight.
            flyItemView.onClick -= (uid) => OnFlyItemClick(gameView, overlay, flyItemView, uid);
            flyItemView.onClick = (uid) => OnFlyItemClick(gameView, overlay, flyItemView, uid);
            flyItemView.onFlightEnd -= (uid) => OnItemFlightEnd(gameView, overlay, flyItemView, uid);
            flyItemView.onFlightEnd = (uid) => OnItemFlightEnd(gameView, overlay, flyItemView, uid);
            flyItemView.StartFlight();
        }

        private static void SortItems(SpecialGuestPlaneFoxOverlay overlay)
        {
            if (overlay.PlaneViews == null || overlay.PlaneViews.Count == 0)
                return;

            // Items are ordered from highest to lowest y, and each is moved to the end of the
            // siblings. Lower items end up later and draw on top.
            var sortedViews = overlay.PlaneViews.Values.OrderByDescending(x => x.itemTrans.position.y);
            foreach (var flyItemView in sortedViews)
            {
                flyItemView.transform.SetAsLastSibling();
            }
        }

        private static void OnFlyItemClick(CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay, FlyItemView flyItemView, int planeUid)
        {
            // Each tap removes one hp, and the view is told both the old and the new value.
            short prevHp = flyItemView.CurHp;
            flyItemView.CurHp--;
            FlyItemViewController.OnHpChanged(flyItemView, prevHp, flyItemView.CurHp);

            if (flyItemView.CurHp <= 0)
            {
                // Killed
                PlaneSpawnData spawnData = overlay.UnitState.planeSpawnData[flyItemView.Uid];
                overlay.Score += spawnData.points;
                // Points can be negative, so the score is clamped to never drop below zero.
                overlay.Score = Mathf.Max(0, overlay.Score);
                overlay.scoreText.SetValue(overlay.Score);
                overlay.scoreAnim.Play();

                using (StringBuild sb = StringBuild.Get())
                {
                    // Positive points show as "+10" in white. Zero or negative points show without
                    // a plus sign, in light red.
                    if (spawnData.points > 0)
                        sb.Append("+");
                    sb.Append(spawnData.points);
                    UIUtil.AddFloatingTextSmall((StringParamLoc)sb.ToString(), 1.75f, 1.75f, flyItemView.button.transform.position, null, spawnData.points > 0 ? Color.white : new Color(1f, 0.5f, 0.5f));
                }

                var vfxDestroyPool = GetVfxDestroyPool(overlay, flyItemView);
                if (vfxDestroyPool != null)
                {
                    var vfxObj = vfxDestroyPool.Get();
                    vfxObj.transform.position = flyItemView.button.transform.position;

                    float vfxScale = 1;
                    // Only two plane types change the burst size; every other type uses scale 1.
                    switch (flyItemView.PlaneType)
                    {
                        case (short)PlaneType.Bird1:
                            vfxScale = 0.75f;
                            break;
                        case (short)PlaneType.Drone1:
                            vfxScale = 1.5f;
                            break;
                    }
                    vfxObj.transform.localScale = new Vector3(vfxScale, vfxScale, vfxScale);
                }

                overlay.PlaneViews.Remove(flyItemView.Uid);
                flyItemView.GetComponent<GameObjectPoolChild>().Release();
            }
            else
            {
                // Just tapped
                var vfxTapPool = GetVfxTapPool(overlay, flyItemView);
                if (vfxTapPool != null)
                    vfxTapPool.Get().transform.position = flyItemView.button.transform.position;

                AudioTrigger.PlaySound("SFX_ButtonPress");

            }
        }

        /// <summary>
        /// An item that leaves without being destroyed scores nothing and is simply returned to its
        /// pool.
        /// </summary>
        private static void OnItemFlightEnd(CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay, FlyItemView flyItemView, int planeUid)
        {
            overlay.PlaneViews.Remove(flyItemView.Uid);
            flyItemView.GetComponent<GameObjectPoolChild>().Release();
        }

        private static IEnumerator PlayGame(CoreGameView gameView, SpecialGuestPlaneFoxOverlay overlay)
        {
            int countDownSec = 3;
            yield return new WaitForSeconds(1f);

            yield return PlayCountdown(overlay, countDownSec, I2.Loc.ScriptLocalization.Word.Start);

            bool isEndGameStarted = false;
            // The loop runs while time left is zero or more, so one last frame runs near zero
            // before the exit.
            while (overlay.GameTimeLeft >= 0)
            {
                foreach (var planePool in overlay.planePools)
                {
                    foreach (var pool in planePool.pools)
                    {
                        foreach (FlyItemView flyItemView in pool.GetActiveObjects<FlyItemView>())
                        {
                            flyItemView.OnUpdate(gameView, Time.deltaTime);
                        }
                    }
                }
                SpawnItems(gameView, overlay, overlay.UnitState);
                if (overlay.sortLayersByY)
                    SortItems(overlay);
                UpdateTimer(overlay);

                // The closing countdown starts once, when 3 seconds or fewer remain, as a separate
                // coroutine so play continues during it.
                if (!isEndGameStarted && overlay.GameTimeLeft <= countDownSec)
                {
                    isEndGameStarted = true;
                    overlay.StartCoroutine(PlayCountdown(overlay, countDownSec, I2.Loc.ScriptLocalization.SpecialGuest_StarAlpaca.TimesUp));
                }

                yield return null;
                // Time is reduced after the yield, by the length of the frame that just ended.
                overlay.GameTimeLeft -= Time.deltaTime;
            }

            // Time left can go negative on exit, so it is reset to zero before the final timer
            // refresh.
            overlay.GameTimeLeft = 0;
            UpdateTimer(overlay);
            yield return new WaitForSeconds(1f);
            overlay.onGameDone?.Invoke(overlay.Score);
        }

        /// <summary>
        /// With countdownTime 3, it shows 3, 2 and 1 one second apart, then endText, and hides the
        /// text after one more second: about 4 seconds in all.
        /// </summary>
        private static IEnumerator PlayCountdown(SpecialGuestPlaneFoxOverlay overlay, int countdownTime, string endText)
        {
            string audioCountdown = "SFX_Countdown";
            string audioStart = "SFX_Countdown_Start";
            overlay.finalCountDownText.gameObject.SetActive(true);

            int countDownSec = countdownTime;
            while (countDownSec > 0)
            {
                overlay.finalCountDownText.SetText(countDownSec.ToString());
                overlay.finalCountDownAnim.Play();
                AudioTrigger.PlaySound(audioCountdown);
                countDownSec--;
                yield return new WaitForSeconds(1f);
            }
            overlay.finalCountDownText.SetText(endText);
            overlay.finalCountDownAnim.Play();
            AudioTrigger.PlaySound(audioStart);

            yield return new WaitForSeconds(1f);
            overlay.finalCountDownText.gameObject.SetActive(false);
        }

        private static T CreateFromPool<T>(UIObjectPool[] pools) where T : Component
        {
            int numPool = pools.Length;
            // Random.Range with integers excludes the upper bound, so the index stays within the
            // array.
            int rnd = UnityEngine.Random.Range(0, numPool);
            return pools[rnd].Get<T>();
        }

        private static UIObjectPool GetVfxTapPool(SpecialGuestPlaneFoxOverlay overlay, FlyItemView flyItemView)
        {
            List<PlaneSpawnData> planeSpawnData = overlay.UnitState.planeSpawnData;
            // An out-of-range Uid gives a null pool, and callers then skip the effect.
            if (flyItemView.Uid >= 0 && flyItemView.Uid < planeSpawnData.Count)
            {
                return overlay.planePools[planeSpawnData[flyItemView.Uid].planeType].vfxTapPool;
            }
            return null;
        }

        private static UIObjectPool GetVfxDestroyPool(SpecialGuestPlaneFoxOverlay overlay, FlyItemView flyItemView)
        {
            List<PlaneSpawnData> planeSpawnData = overlay.UnitState.planeSpawnData;
            if (flyItemView.Uid >= 0 && flyItemView.Uid < planeSpawnData.Count)
            {
                return overlay.planePools[planeSpawnData[flyItemView.Uid].planeType].vfxDestroyPool;
            }
            return null;
        }
    }
}
