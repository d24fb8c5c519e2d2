/*
 * Runs a bread-baking screen as a repeating cycle of coroutines. OnInitialize resets the view and
 * starts BakeBread. BakeBread waits for the oven animator and for any earlier breads to leave
 * their anchors, then polls until a bake click or an ad reward fills bakedBreads through
 * StartBakeBread. Taps are counted up to a random target, and then the dough turns into bread. The
 * "DisplayMadeBread" animation event reveals the breads and any crit, and the collect button hides
 * them into storage. Once every anchor is empty, the cycle calls OnInitialize again. The steps
 * share state through isBaking, tapCount, targetTapCount and bakedBreads on the view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using Miraren.Ads;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    public static class BakeryBakeBreadViewController
    {
        /// <summary>
        /// Overlay prefab that OnStorageButtonClick loads from a bundle and opens.
        /// </summary>
        private static SkyAssetPrefab breadManageViewPrefab = new SkyAssetPrefab(AssetLoadType.BundlePrefab, new string[2] { "shared/bread/prefabs", "BreadManageView" });

        /// <summary>
        /// Localization terms; CheckAndDisplayCrit picks one at random for the crit text.
        /// </summary>
        private static string[] bonusTerms = new string[6] { "Bread/BakerSpecial01", "Bread/BakerSpecial02", "Bread/BakerSpecial03", "Bread/BakerSpecial04", "Bread/BakerSpecial05", "Bread/BakerSpecial06" };

        /// <summary>
        /// BakeBread calls this again at the end of each cycle, so every cycle gets freshly reset
        /// view state and a new BakeBread coroutine.
        /// </summary>
        public static void OnInitialize(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            Initialize(context, bakeBreadView);
            bakeBreadView.StartCoroutine(BakeBread(context, bakeBreadView));
        }

        /// <summary>
        /// Recomputes costs, the alert and ad availability each time the screen regains focus, but
        /// only once a game model is present.
        /// </summary>
        public static void OnFocus(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            if (context.game != null)
            {
                InitializeBakeButtons(context, bakeBreadView);
            }
        }

        /// <summary>
        /// Only the "DisplayMadeBread" event is handled; any other event name is ignored.
        /// </summary>
        public static void OnAnimEvent(GameLogicContext context, BakeryBakeBreadView bakeBreadView, string animEvent)
        {
            if (animEvent == "DisplayMadeBread")
            {
                bakeBreadView.StartCoroutine(DisplayMadeBreads(context, bakeBreadView));
            }
        }

        private static void Initialize(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            bakeBreadView.isBaking = false;
            bakeBreadView.uiFlourCount.SetResource(SpecType.FLOUR);
            bakeBreadView.uiFlourCount.SetCount(context.game.GetResourceCount(SpecType.FLOUR));
            InitializeBakeButtons(context, bakeBreadView);
            UpdateStorageCount(context, bakeBreadView, context.game.CountBreads());
            bakeBreadView.tapButton.gameObject.SetActive(value: false);
            // BakeBread polls this field: it stays null until a bake click or an ad reward stores
            // the baked breads.
            bakeBreadView.bakedBreads = null;
            bakeBreadView.tapCount = 0;
            // Unity's integer Random.Range excludes its upper bound, so the target is 2 to 6 taps,
            // and the bake click itself counts as the first tap.
            bakeBreadView.targetTapCount = UnityEngine.Random.Range(2, 7);
            DecorData decorById = DecorData.GetDecorById(context.game.GetDecorSlot(CoreGameSettings.GetSettings().bakeryOvenDecorSlotId).curDecorId);
            // The oven decor's custom "BakeBread" prefab is placed only when the decor exists, has
            // a prefab dictionary and contains that key; otherwise the anchor is left as it is.
            if (decorById != null && decorById.customPrefabs != null && decorById.customPrefabs.TryGetValue("BakeBread", out var value))
            {
                bakeBreadView.anchorOven.SetPrefab(value);
                bakeBreadView.anchorOven.AddChild();
            }
        }

        /// <summary>
        /// Sets both buttons back to Normal and fills in the ad cost, the bake cost, the bake-count
        /// label, the alert and the ad button's visibility.
        /// </summary>
        private static void InitializeBakeButtons(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            bakeBreadView.adsButton.buttonState = ButtonState.Normal;
            bakeBreadView.bakeButton.buttonState = ButtonState.Normal;
            bakeBreadView.uiAdsCost.Initialize(context.game, context.view, LootData.Chest.ChestWatchAd(default(SkyAdsCategory)));
            LootData.Chest chest = context.game.GetBakeCost();
            int numBakes = context.game.CalcNumTimesToBake();
            // When at least one bake is affordable, the label shows the affordable count (the Max
            // below keeps it at least 1); otherwise it shows the maximum bake count, so the player
            // sees the full price.
            bool canAffordBake = numBakes >= 1;
            // The scaled cost is written into a new Chest, so chest keeps the single-bake cost
            // that IsHaveEnough checks below.
            LootData.Chest init = new LootData.Chest(chest);
            if (canAffordBake)
            {
                numBakes = Mathf.Max(1, numBakes);
            }
            else
            {
                numBakes = (int)context.game.GetMaxBakeTimes();
            }
            // Example: a cost of 10 flour with 3 affordable bakes shows 30 and "3"; with none
            // affordable and a maximum of 5, it shows 50 and "5".
            init.dropCount = (double)numBakes * init.dropCount;
            bakeBreadView.uiBakeCost.Initialize(context.game, context.view, init);
            bakeBreadView.bakeButton.buttonText.SetText(new StringParamLoc(ScriptLocalization.Bakery.BakeCount, numBakes));
            // Enough for one bake shows the alert and hides the ad button; otherwise the ad button
            // appears only while ad-funded bakes remain.
            if (context.game.IsHaveEnough(chest))
            {
                bakeBreadView.anchorBakeAlert.AddChild();
                bakeBreadView.adsButton.gameObject.SetActive(value: false);
            }
            else
            {
                bakeBreadView.anchorBakeAlert.RemoveChild();
                bool active = context.game.GetNumWatchAdsToBake() > 0;
                bakeBreadView.adsButton.gameObject.SetActive(active);
            }
        }

        public static void UpdateStorageCount(GameLogicContext context, BakeryBakeBreadView bakeBreadView, int breadCount)
        {
            bakeBreadView.storageCountText.SetValue(breadCount);
        }

        /// <summary>
        /// Drives one full bake cycle and restarts itself through OnInitialize at the end, so only
        /// one coroutine runs per cycle.
        /// </summary>
        public static IEnumerator BakeBread(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            bakeBreadView.tapButton.gameObject.SetActive(value: false);
            bakeBreadView.collectBreadButton.gameObject.SetActive(value: false);
            // Oven layer 1 must reach a state tagged "IsCanStartBake", and breads from a previous
            // cycle must be gone, before baking can begin.
            yield return WaitForAnimTag(bakeBreadView.ovenAnim, 1, "IsCanStartBake");
            yield return WaitForBreadsStored(bakeBreadView);
            // Waits for StartBakeBread, which runs from OnBakeButtonClick or from a successful ad
            // callback.
            while (bakeBreadView.bakedBreads == null)
            {
                yield return null;
            }
            bakeBreadView.tapButton.gameObject.SetActive(value: true);
            SkyDebug.Log("[BakeryBakeBreadViewController] BakeBread: Start baking");
            bakeBreadView.isBaking = true;
            AudioTrigger.PlaySound("SFX_BakeBread_OvenFire_Loop");
            SetBreadsUI(context, bakeBreadView);
            // Started as its own coroutine so the flour counter animates down at 100 per second
            // while tapping goes on.
            bakeBreadView.StartCoroutine(UpdateFlourCount(context, bakeBreadView, 100f));
            // StartBakeBread adds the first tap and OnTapButtonClick the rest, until the random
            // target is reached.
            while (bakeBreadView.tapCount < bakeBreadView.targetTapCount)
            {
                yield return null;
            }
            bakeBreadView.tapButton.gameObject.SetActive(value: false);
            bakeBreadView.ovenAnim.SetTrigger("DoughReveal");
            AudioTrigger.PlaySound("SFX_BakeBread_BreadDone");
            // Random pause of 0.5 to 1.25 seconds before the dough turns into bread.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 1.25f));
            yield return PlayDoughToBread(context, bakeBreadView);
            // Clearing isBaking lets OnCloseButtonClick close the view again.
            bakeBreadView.isBaking = false;
            bakeBreadView.collectBreadButton.gameObject.SetActive(value: true);
            // The buttons are refreshed here but kept disabled until the finished breads are
            // collected and the next cycle starts.
            InitializeBakeButtons(context, bakeBreadView);
            // Disabled after the refresh above, because InitializeBakeButtons always sets both
            // buttons to Normal.
            bakeBreadView.adsButton.buttonState = ButtonState.Disabled;
            bakeBreadView.bakeButton.buttonState = ButtonState.Disabled;
            // The next cycle starts only after the breads are collected; WaitAndPlayStorageUpdate
            // removes each anchor child, which ends the wait below.
            yield return WaitForAnimTag(bakeBreadView.ovenAnim, 1, "IsCanStartBake");
            yield return WaitForBreadsStored(bakeBreadView);
            // Stops the loop that PlayDoughToBread started.
            AudioTrigger.StopSound("SFX_BakeBread_BreadDone_Loop");
            OnInitialize(context, bakeBreadView);
        }

        /// <summary>
        /// A single bread uses anchorMadeBread; several breads fill anchorMadeBreads in order and
        /// deactivate the unused anchors.
        /// </summary>
        private static void SetBreadsUI(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            if (bakeBreadView.bakedBreads.Length == 1)
            {
                SetBreadUI(context, bakeBreadView, bakeBreadView.anchorMadeBread, bakeBreadView.bakedBreads[0]);
                return;
            }
            for (int i = 0; i < bakeBreadView.anchorMadeBreads.Length; i++)
            {
                UIAnchor uIAnchor = bakeBreadView.anchorMadeBreads[i];
                if (i < bakeBreadView.bakedBreads.Length)
                {
                    uIAnchor.gameObject.SetActive(value: true);
                    SetBreadUI(context, bakeBreadView, uIAnchor, bakeBreadView.bakedBreads[i]);
                }
                else
                {
                    uIAnchor.gameObject.SetActive(value: false);
                }
            }
        }

        private static void SetBreadUI(GameLogicContext context, BakeryBakeBreadView bakeBreadView, UIAnchor anchorBread, Bread bread)
        {
            // AddOrGetChild reuses a BreadInfo already on the anchor, so repeated cycles
            // initialize the same child again.
            BreadInfo breadInfo = anchorBread.AddOrGetChild<BreadInfo>();
            breadInfo.Initialize(context.game, context.view, bread);
            // Moves the hide curve's end point onto the storage transform, so the hide animation
            // ends at storage.
            breadInfo.transform.Find("HideCurve/CurveEndPoint").position = bakeBreadView.storageTrans.position;
        }

        /// <summary>
        /// Swaps the oven-fire loop for the bread-done loop, then waits on layer 0 until each bread
        /// animator shows an "Idle" tag. The single anchor is checked first; otherwise the
        /// multi-bread anchors are awaited one after another.
        /// </summary>
        private static IEnumerator PlayDoughToBread(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            bakeBreadView.ovenAnim.SetTrigger("DoughToBread");
            AudioTrigger.PlaySound("SFX_BakeBread_BreadDone_Loop");
            AudioTrigger.StopSound("SFX_BakeBread_OvenFire_Loop");
            if (bakeBreadView.anchorMadeBread.hasChild)
            {
                Animator child = bakeBreadView.anchorMadeBread.GetChild<Animator>();
                yield return WaitForAnimTag(child, 0, "Idle");
                yield break;
            }
            UIAnchor[] anchorMadeBreads = bakeBreadView.anchorMadeBreads;
            foreach (UIAnchor uIAnchor in anchorMadeBreads)
            {
                if (uIAnchor.hasChild)
                {
                    Animator child2 = uIAnchor.GetChild<Animator>();
                    yield return WaitForAnimTag(child2, 0, "Idle");
                }
            }
        }

        /// <summary>
        /// Started by the animation event. With several breads, the crit is shown at most once, for
        /// the first bread that qualifies, and the reveals are staggered 0.15 seconds apart.
        /// </summary>
        private static IEnumerator DisplayMadeBreads(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            if (bakeBreadView.bakedBreads.Length == 1)
            {
                CheckAndDisplayCrit(context, bakeBreadView, bakeBreadView.bakedBreads[0]);
                bakeBreadView.anchorMadeBread.GetChild<Animator>().SetTrigger("Display");
                yield break;
            }
            bool isCritDisplayed = false;
            for (int i = 0; i < bakeBreadView.bakedBreads.Length; i++)
            {
                if (!isCritDisplayed)
                {
                    isCritDisplayed = CheckAndDisplayCrit(context, bakeBreadView, bakeBreadView.bakedBreads[i]);
                }
                bakeBreadView.anchorMadeBreads[i].GetChild<Animator>().SetTrigger("Display");
                yield return new WaitForSeconds(0.15f);
            }
        }

        /// <summary>
        /// A crit means the bread's total hearts exceed the base hearts in its BreadData. Example:
        /// base 3 and total 4 is a crit, while total 3 is not. It returns true only when the crit
        /// effects were played.
        /// </summary>
        private static bool CheckAndDisplayCrit(GameLogicContext context, BakeryBakeBreadView bakeBreadView, Bread bread)
        {
            BreadData breadById = BreadData.GetBreadById(bread.breadId);
            int numHearts = bread.GetTotalHearts();
            int baseHearts = breadById.numHearts;
            bool isCrit = numHearts > baseHearts;
            if (numHearts > baseHearts)
            {
                bakeBreadView.bakerUnitInfo.Initialize(context.game, context.view, "BakerStaffUnitData");
                // Integer Random.Range picks an index from 0 to 5, one of the six bonus terms.
                bakeBreadView.critText.SetText(new StringParamLoc(bonusTerms[UnityEngine.Random.Range(0, bonusTerms.Length)]));
                bakeBreadView.ovenAnim.SetTrigger("DisplayCrit");
                AudioTrigger.PlaySound("SFX_RewardGain");
            }
            return isCrit;
        }

        /// <summary>
        /// The bake click counts as the first tap, which is why OnTapButtonClick ignores taps while
        /// tapCount is 0. bakedBreads is set last, which releases the wait in BakeBread.
        /// </summary>
        private static void StartBakeBread(GameLogicContext context, BakeryBakeBreadView bakeBreadView, bool isWatchAd)
        {
            bakeBreadView.tapCount++;
            bakeBreadView.tapVfxPool.Get();
            bakeBreadView.ovenAnim.SetTrigger("DoughStartBake");
            bakeBreadView.bakedBreads = context.ai.BakeBread(isWatchAd);
            SkyDebug.Log($"[BakeryBakeBreadViewController] BakeBread: Baked {bakeBreadView.bakedBreads.Length} bread(s)");
        }

        /// <summary>
        /// Hides the breads into storage and steps the storage counter up one bread at a time, then
        /// syncs it with the real count.
        /// </summary>
        private static IEnumerator PlayHideBreads(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            bakeBreadView.ovenAnim.SetTrigger("BreadHide");
            AudioTrigger.PlaySound("SFX_BakeBread_BreadToStorage");
            // CountBreads already includes the new breads, so subtracting them gives the count
            // before this bake. Example: 12 in storage with 3 new gives a start of 9, and the
            // counter shows 10, 11, then 12.
            int curBreadCount = context.game.CountBreads() - bakeBreadView.bakedBreads.Length;
            if (bakeBreadView.anchorMadeBread.hasChild)
            {
                bakeBreadView.anchorMadeBread.GetChild<Animator>().SetTrigger("Hide");
                yield return WaitAndPlayStorageUpdate(context, bakeBreadView, bakeBreadView.anchorMadeBread, curBreadCount + 1);
            }
            else
            {
                // Each hide starts 0.15 seconds after the previous one and runs as its own
                // coroutine; all of them are then awaited before the pooled list is released.
                List<Coroutine> coroutines = ListPool<Coroutine>.Get();
                for (int i = 0; i < bakeBreadView.anchorMadeBreads.Length; i++)
                {
                    UIAnchor uIAnchor = bakeBreadView.anchorMadeBreads[i];
                    if (uIAnchor.hasChild)
                    {
                        uIAnchor.GetChild<Animator>().SetTrigger("Hide");
                        curBreadCount++;
                        coroutines.Add(bakeBreadView.StartCoroutine(WaitAndPlayStorageUpdate(context, bakeBreadView, uIAnchor, curBreadCount)));
                        yield return new WaitForSeconds(0.15f);
                    }
                }
                // Yielding a Coroutine suspends this one until that coroutine finishes.
                foreach (Coroutine item in coroutines)
                {
                    yield return item;
                }
                ListPool<Coroutine>.Release(coroutines);
            }
            UpdateStorageCount(context, bakeBreadView, context.game.CountBreads());
        }

        /// <summary>
        /// After the bread's animator reaches a "Hidden" tag, the child is removed. That removal is
        /// what ends WaitForBreadsStored in BakeBread, so the next cycle can start.
        /// </summary>
        private static IEnumerator WaitAndPlayStorageUpdate(GameLogicContext context, BakeryBakeBreadView bakeBreadView, UIAnchor anchorMadeBread, int newBreadCount)
        {
            if (anchorMadeBread.hasChild)
            {
                Animator child = anchorMadeBread.GetChild<Animator>();
                yield return WaitForAnimTag(child, 0, "Hidden");
                anchorMadeBread.RemoveChild();
                bakeBreadView.ovenAnim.SetTrigger("StorageUpdate");
                UpdateStorageCount(context, bakeBreadView, newBreadCount);
            }
        }

        /// <summary>
        /// Polls each frame until the breads' anchors have no children. The single anchor takes
        /// precedence; otherwise each multi-bread anchor is awaited in order.
        /// </summary>
        private static IEnumerator WaitForBreadsStored(BakeryBakeBreadView bakeBreadView)
        {
            if (bakeBreadView.anchorMadeBread.hasChild)
            {
                while (bakeBreadView.anchorMadeBread.hasChild)
                {
                    yield return null;
                }
                yield break;
            }
            for (int i = 0; i < bakeBreadView.anchorMadeBreads.Length; i++)
            {
                UIAnchor anchorMadeBread = bakeBreadView.anchorMadeBreads[i];
                if (anchorMadeBread.hasChild)
                {
                    while (anchorMadeBread.hasChild)
                    {
                        yield return null;
                    }
                }
            }
        }

        /// <summary>
        /// Counts down from the displayed value to the model's flour count. Each frame drops by
        /// ceil(countPerSec × deltaTime), which is at least 1 when the rate is positive. Example:
        /// 100 per second at 0.016 s gives ceil(1.6) = 2. A target above the current value, or a
        /// rate of zero or less, jumps straight to the target.
        /// </summary>
        private static IEnumerator UpdateFlourCount(GameLogicContext context, BakeryBakeBreadView bakeBreadView, float countPerSec)
        {
            long count = bakeBreadView.uiFlourCount.count;
            long targetCount = context.game.GetResourceCount(SpecType.FLOUR);
            if (countPerSec > 0f)
            {
                long curCount = count;
                while (curCount > targetCount)
                {
                    int step = Mathf.CeilToInt(countPerSec * Time.deltaTime);
                    curCount = MathUtil.Max(curCount - step, targetCount);
                    bakeBreadView.uiFlourCount.SetCount(curCount);
                    yield return null;
                }
            }
            bakeBreadView.uiFlourCount.SetCount(targetCount);
        }

        /// <summary>
        /// Like WaitForAnimTag, but matches a state name. The first yield gives the animator a
        /// frame to act on triggers set just before.
        /// </summary>
        private static IEnumerator WaitForAnimState(Animator anim, int layerIndex, string stateName)
        {
            yield return null;
            for (AnimatorStateInfo currentAnimatorStateInfo = anim.GetCurrentAnimatorStateInfo(layerIndex); !currentAnimatorStateInfo.IsName(stateName); currentAnimatorStateInfo = anim.GetCurrentAnimatorStateInfo(layerIndex))
            {
                yield return null;
            }
        }

        private static IEnumerator WaitForAnimTag(Animator anim, int layerIndex, string tagName)
        {
            // Skipping a frame first lets a trigger set just before take effect, before the state
            // tag is read.
            yield return null;
            for (AnimatorStateInfo currentAnimatorStateInfo = anim.GetCurrentAnimatorStateInfo(layerIndex); !currentAnimatorStateInfo.IsTag(tagName); currentAnimatorStateInfo = anim.GetCurrentAnimatorStateInfo(layerIndex))
            {
                yield return null;
            }
        }

        /// <summary>
        /// Adds a temporary listener, polls its flag each frame, and removes the listener once the
        /// button is clicked.
        /// </summary>
        private static IEnumerator WaitForButtonClick(UIButton button)
        {
            bool isClicked = false;
            UnityAction onClickDone = delegate
            {
                isClicked = true;
            };
            button.onClick.AddListener(onClickDone);
            while (!isClicked)
            {
                yield return null;
            }
            button.onClick.RemoveListener(onClickDone);
        }

        public static void OnAdsButtonClick(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            SkyDebug.Log("[BakeryBakeBreadViewController] OnAdsButtonClick");
            // Both buttons are disabled before the ad, so the player cannot start a second bake.
            // On success the ad-funded bake starts; on failure the buttons are restored.
            bakeBreadView.adsButton.buttonState = ButtonState.Disabled;
            bakeBreadView.bakeButton.buttonState = ButtonState.Disabled;
            if (context.game.GetNumWatchAdsToBake() > 0)
            {
                context.ai.WatchAd("AdBake_Bakery", SkyAdsCategory.BakeBread, delegate (bool result)
                {
                    if (result)
                    {
                        StartBakeBread(context, bakeBreadView, isWatchAd: true);
                    }
                    else
                    {
                        InitializeBakeButtons(context, bakeBreadView);
                    }
                });
            }
        }

        public static void OnBakeButtonClick(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            SkyDebug.Log("[BakeryBakeBreadViewController] OnBakeButtonClick");
            bakeBreadView.adsButton.buttonState = ButtonState.Disabled;
            bakeBreadView.bakeButton.buttonState = ButtonState.Disabled;
            LootData.Chest bakeCost = context.game.GetBakeCost();
            // Only the single-bake cost is checked. When there is not enough, the store opens for
            // the missing cost and the buttons are restored.
            if (context.game.IsHaveEnough(bakeCost))
            {
                StartBakeBread(context, bakeBreadView, isWatchAd: false);
                return;
            }
            StoreOverlay.OpenStoreByChestWhenNotEnough(context.game, context.view, bakeCost);
            InitializeBakeButtons(context, bakeBreadView);
        }

        public static void OnTapButtonClick(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            AudioTrigger.PlaySound("SFX_BakeBread_Bake");
            // Taps count only between the first tap from StartBakeBread and the target; taps
            // before a bake or after the target only play the sound.
            if (bakeBreadView.tapCount > 0 && bakeBreadView.tapCount < bakeBreadView.targetTapCount)
            {
                bakeBreadView.tapCount++;
                bakeBreadView.tapVfxPool.Get();
                bakeBreadView.ovenAnim.SetTrigger("DoughPunch");
            }
        }

        public static void OnStorageButtonClick(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            BreadManageView breadManageView = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<BreadManageView>(breadManageViewPrefab);
            if (breadManageView != null)
            {
                breadManageView.Initialize(context.game, context.view);
                breadManageView.Open();
            }
        }

        public static void OnCollectBreadButtonClick(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            // Hiding the button first means one click starts only one hide sequence.
            bakeBreadView.collectBreadButton.gameObject.SetActive(value: false);
            bakeBreadView.StartCoroutine(PlayHideBreads(context, bakeBreadView));
        }

        public static void OnCloseButtonClick(GameLogicContext context, BakeryBakeBreadView bakeBreadView)
        {
            // Closing is ignored while a bake is in progress.
            if (!bakeBreadView.isBaking)
            {
                bakeBreadView.Close();
            }
        }
    }
}
