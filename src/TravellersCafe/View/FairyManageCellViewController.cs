/*
 * Fills one fairy cell in the management list from the fairy's template and the player's progress.
 * It chooses between the locked and unlocked panel sets, shows a star requirement line when stars
 * gate the fairy, and toggles the alert marker. The alert is raised for an owned fairy that can be
 * upgraded, or for a locked one that can be unlocked. Refresh reruns the same setup, and clicks
 * are passed to the cell's onFairySelected callback.
 */
namespace Miraren.TravellersCafe.View {
    using Miraren.BattlePop;
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.Template;
    using Miraren.UI;
    using Miraren.UI.MetaUI;
    using Miraren.Util;
    using UnityEngine;

    public static class FairyManageCellViewController {
        public static void OnInitialize(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageCellView cellView, string fairyId) {
            var fairyUnitData = UnitData.GetUnitById(fairyId) as FairyUnitData;
            // Ids that don't resolve to FairyUnitData leave the cell exactly as it was.
            if(fairyUnitData == null) {
                return;
            }
            cellView.fairyInfo?.Initialize(game, gameView, fairyId);
            bool isUnlocked = game.fairyManager.IsFairyUnlocked(fairyId);
            if(isUnlocked) {
                cellView.unlockReqText.gameObject.SetActive(false);
                // Null entries in the panel arrays are skipped rather than failing.
                foreach(var anchor in cellView.lockedPanels) {
                    if(anchor != null) {
                        anchor.SetActive(false);
                    }
                }
                foreach(var anchor in cellView.unlockedPanels) {
                    if(anchor != null) {
                        anchor.SetActive(true);
                    }
                }
                bool canUpgrade = game.IsCanUpgradeFairy(fairyId);
                cellView.anchorAlert.AddOrRemoveChild(canUpgrade);
            } else {
                // Owning at least one shard bypasses the star requirement. For example, with
                // starsReq 10 and 7 stars, 0 shards shows the requirement text, but 1 shard shows
                // the unlocked layout with the unlock alert.
                bool isStarUnlocked = true;
                if(game.CountFairyShards(fairyId) <= 0) {
                    if(game.CountPerkValue(SpecType.StarCount).RoundToInt() < fairyUnitData.starsReq) {
                        isStarUnlocked = false;
                    }
                }
                if(isStarUnlocked) {
                    cellView.unlockReqText.gameObject.SetActive(false);
                    bool canUnlock = game.IsCanUnlockFairy(fairyId);
                    cellView.anchorAlert.AddOrRemoveChild(canUnlock);
                } else {
                    var textSprites = TextUtil.TextSprites;
                    cellView.unlockReqText.gameObject.SetActive(true);
                    cellView.unlockReqText.SetText(new StringParamLoc(I2.Loc.ScriptLocalization.Fairy.UnlockReqShort, textSprites.Star, StringUtil.ToString(fairyUnitData.starsReq)));
                }
                // A locked fairy that passes the star gate uses the unlocked panel layout. Only a
                // star-gated fairy shows the locked panels.
                foreach(var anchor in cellView.lockedPanels) {
                    if(anchor != null) {
                        anchor.SetActive(!isStarUnlocked);
                    }
                }
                foreach(var anchor in cellView.unlockedPanels) {
                    if(anchor != null) {
                        anchor.SetActive(isStarUnlocked);
                    }
                }
            }
        }

        public static void Refresh(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageCellView cellView, string fairyId) {
            OnInitialize(game, gameView, cellView, fairyId);
        }

        public static void OnButtonClick(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, FairyManageCellView cellView, string fairyId) {
            // Selection is forwarded only if a listener is attached, and a null callback is
            // ignored.
            cellView.onFairySelected?.Invoke(fairyId);
        }
    }
}
