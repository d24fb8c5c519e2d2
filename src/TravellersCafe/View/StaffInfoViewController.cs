/*
 * Drives the staff detail popup. OnInitialize sets up the info, buffs, bread and skin sub-widgets
 * and picks the starting tab. For owned staff it updates the skin alert; for unowned staff it
 * shows unlock requirements and, when hiring is possible, the hire cost. The model-event handlers
 * refresh the affected parts, play level-up effects, or close the popup. Feeding runs as
 * OnBreadSelected, which checks the bread and the staff, followed by the FeedBread coroutine,
 * which locks input, plays a bread flight, raises the feed view event and unlocks input.
 */
using System.Collections;
using DG.Tweening;
using I2.Loc;
using LootData;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using Miraren.UI.MetaUI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class StaffInfoViewController
    {
        public static void OnInitialize(CoreGame game, CoreGameView gameView, StaffInfoView infoView, string staffId)
        {
            StaffUnitData staffData = UnitData.GetUnitById(staffId) as StaffUnitData;
            if (staffData == null)
            {
                return;
            }

            var staffModel = game.staffManager.Get(staffId);

            infoView.staffInfo.Initialize(game, gameView, staffId);
            infoView.buffsView.Initialize(game, staffId);
            infoView.breadScroller.Initialize(game, gameView);
            // The handler is removed before it is added, so repeated initialisation never
            // subscribes it twice.
            infoView.breadScroller.onBreadSelected -= infoView.OnBreadSelected;
            infoView.breadScroller.onBreadSelected += infoView.OnBreadSelected;
            infoView.skinScroller.Initialize(game, gameView, staffId);
            infoView.skinScroller.onSkinSelected -= infoView.OnSkinSelected;
            infoView.skinScroller.onSkinSelected += infoView.OnSkinSelected;

            bool isStaffUnlocked = staffModel != null;
            var numOfBreads = game.CountBreads();
            if (isStaffUnlocked)
            {
                infoView.actionPanel.SetActive(false);
                // Owned staff open on Buffs when there is bread to feed and on Skin otherwise.
                infoView.SetTab(numOfBreads > 0 ? StaffInfoView.TabType.Buffs : StaffInfoView.TabType.Skin);
                UpdateSkinAlert(game, infoView, staffId);
            }
            else
            {
                // Unowned staff lose the first tab and always open on Skin.
                infoView.tabWidget.tabBar?.DisableTabToggle(0);
                infoView.SetTab(StaffInfoView.TabType.Skin);

                ViewUtil.DisplayUnlockRequirements(game, staffData.unlockRequirements, infoView.reqTextPool);

                // The hire cost appears only when the staff can be unlocked; otherwise the action
                // panel stays hidden.
                bool isUnlockable = game.IsCanUnlockStaff(staffId);
                if (isUnlockable)
                {
                    infoView.actionPanel.SetActive(true);
                    infoView.actionCost.gameObject.SetActive(true);
                    infoView.actionCost.SetChest(game, gameView, staffData.unlockCost);
                    infoView.actionText.SetText(ScriptLocalization.Staff.ForHire);
                }
                else
                {
                    infoView.actionPanel.SetActive(false);
                }
            }
        }

        private static void UpdateSkinAlert(CoreGame game, StaffInfoView infoView, string staffId)
        {
            // While the tab at index 1 is not shown, the badge follows whether any of this staff's
            // skins can be upgraded; on that tab it is removed.
            if (infoView.tabWidget.currentIndex != 1)
            {
                var isCanUpgradeSkinForStaff = StaffUtil.IsCanUpgradeSkinForStaff(game, staffId);
                infoView.anchorAlertSkin.AddOrRemoveChild(isCanUpgradeSkinForStaff);
            }
            else
            {
                infoView.anchorAlertSkin.RemoveChild();
            }
        }

        public static void OnModelEventStaffGainedXp(CoreGame game, CoreGameView gameView, StaffInfoView infoView,
            string staffId, ModelEventStaffGainedXPData eventData)
        {
            infoView.staffInfo.Initialize(game, gameView, staffId);
            infoView.buffsView.Initialize(game, staffId);
            infoView.breadScroller.Initialize(game, gameView, false);

            // A gain with no level change only refreshes; the effects, sound and pulse play only
            // on a level-up.
            if (eventData.oldLvl < eventData.newLvl)
            {
                infoView.levelUpVfxPool.Get();
                AudioTrigger.PlaySound("SFX_StaffLevelUp");

                var transform = infoView.buffsAndReqsPanel.transform;

                var seq = DOTween.Sequence();
                // A short pulse: grow to 1.05 over 0.1s, then a 0.3s From tween that starts at
                // 1.05.
                seq.Append(transform.DOScale(1.05f, 0.1f)
                .SetEase(Ease.InOutQuad));
                seq.Append(transform.DOScale(1.05f, 0.3f).From()
                .SetEase(Ease.InOutQuint));
                seq.SetAutoKill(true);
                seq.Play();
            }
        }

        public static void OnModelEventSkinShardUpdated(CoreGame game, StaffInfoView infoView, string staffId,
            ModelEventSkinShardUpdatedData eventData)
        {
            infoView.skinScroller.OnSkinUpdated(eventData?.skinId);
            UpdateSkinAlert(game, infoView, staffId);
        }

        public static void OnModelEventSkinUnlocked(CoreGame game, StaffInfoView infoView, string staffId,
            ModelEventSkinUnlockedData eventData)
        {
            UpdateSkinAlert(game, infoView, staffId);
        }

        public static void OnModelEventSkinUpgraded(CoreGame game, StaffInfoView infoView, string staffId,
            ModelEventSkinUpgradedData eventData)
        {
            infoView.skinScroller.OnSkinUpdated(eventData?.skinId);
            UpdateSkinAlert(game, infoView, staffId);
        }

        public static void OnModelEventSkinEquipped(CoreGame game, StaffInfoView infoView, string staffId,
            ModelEventSkinEquippedData eventData)
        {
            // Any skin-equipped event closes the popup; unlike the skin view, it does not check
            // which skin or staff.
            infoView.Close();
        }

        public static void OnBreadSelected(CoreGame game, StaffInfoView infoView, string staffId,
            int breadIndex, Bread bread, Vector2 breadWorldPos)
        {
            if (bread == null) return;

            var staff = game.staffManager.Get(staffId);
            if (staff == null) return;

            // Staff at the level cap cannot be fed; a floating note appears at the bread's
            // position instead.
            if (staff.lvl >= CoreGameSettings.GetSettings().maxUnitLvl)
            {
                UIUtil.AddFloatingText("Max Staff Level", position: breadWorldPos);
                return;
            }

            // The coroutine runs on infoView's MonoBehaviour.
            infoView.StartCoroutine(FeedBread(game, infoView, staff, breadIndex, bread, breadWorldPos));
        }

        private static IEnumerator FeedBread(CoreGame game, StaffInfoView infoView, Staff staff,
            int breadIndex, Bread bread, Vector2 breadWorldPos)
        {
            // Input stays blocked for the whole animation and is turned back on only at the end of
            // the coroutine.
            infoView.widget.canvasGroup.interactable = false;

            AudioTrigger.PlaySound("SFX_ItemPickUp");

            var anim = feedBreadAnimPrefab.Instantiate<StaffInfoFeedBreadAnim>();
            // Passing false keeps the prefab's local layout under the view.
            anim.transform.SetParent(infoView.transform, false);

            var breadData = BreadData.GetBreadById(bread.breadId);
            if (breadData != null)
            {
                anim.anchorBread.SetPrefab(breadData.breadPrefab);
                anim.anchorBread.AddChild();
            }

            anim.startPointTrans.position = new Vector3(breadWorldPos.x, breadWorldPos.y,
                anim.startPointTrans.position.z);
            // The end point reuses the start point's z, so the flight stays in one plane.
            anim.endPointTrans.position = new Vector3(infoView.locBreadReceive.position.x,
                infoView.locBreadReceive.position.y, anim.startPointTrans.position.z);
            // The target is raised 90 local units above the bread receive point.
            anim.endPointTrans.localPosition =
                new Vector3(
                    anim.endPointTrans.localPosition.x,
                    anim.endPointTrans.localPosition.y + 90,
                    anim.endPointTrans.localPosition.z);

            // The feed event is sent only after this 0.45s delay, once the bread has had time to
            // fly over.
            yield return new WaitForSeconds(0.45f);

            infoView.staffAnim.SetTrigger("OnFeed");
            AudioTrigger.PlaySound("SFX_StaffFeedBread");

            var eventData = EventDataPool.instance.GetViewEventStaffFeedBreadData(staff.staffId, breadIndex, bread);

            // Only the view event is raised here; the actual feeding is left to whoever handles
            // ViewEventStaffFeedBread.
            infoView.ViewEventStaffFeedBread?.Invoke(eventData);

            infoView.widget.canvasGroup.interactable = true;
        }

        /// <summary>
        /// Loaded from Resources under the given folder and prefab name, and shared by all calls.
        /// </summary>
        private static SkyAssetPrefab feedBreadAnimPrefab = new SkyAssetPrefab(AssetLoadType.RESOURCES,
            "shared/staffmanage/prefabs", "StaffInfo_FeedBread_Anim");
    }
}
