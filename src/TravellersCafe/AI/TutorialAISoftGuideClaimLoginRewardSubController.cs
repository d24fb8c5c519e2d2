/*
 * Shows the login reward overlay as a soft guide whenever a claim is ready. IsTrigger needs all of
 * these: no tutorial running, no overlay open, the login reward tutorial already complete, a
 * current login reward id, no seconds left until the next claim, and an unclaimed item left.
 * ExecuteTutorial pauses the AI, creates and opens the overlay, waits for it to reach the front,
 * then waits until no overlay remains before unpausing. Analytics logging is off, OnDone does
 * nothing, and no next tutorial follows.
 */
using System.Collections;
using Miraren.Analytics;
using Miraren.Audio;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using Miraren.UI.MetaUI;
using Miraren.Util;
using FixMath.NET;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using TMPro;
using I2.Loc;
using RedBlueGames.Tools.TextTyper;
using Miraren.BattlePop.GameStateManagement;
using Miraren.TravellersCafe.AI;
using DG.Tweening;

namespace Miraren.TravellersCafe.AI {
    public class TutorialAISoftGuideClaimLoginRewardSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "SoftGuideClaimLoginReward";

        public override bool IsTrigger(GameLogicContext context) {
            //cur running tutorial?
            if (!string.IsNullOrEmpty(context.game.tutorialManager.curTutorial) && context.game.tutorialManager.curTutorial != TUTORIAL_NONE) {
                return false;
            }
            // Any open overlay blocks the guide, so it never stacks on top of another screen.
            if (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null) {
                return false; 
            }
            
            //check loginreward finish? 
            if (!context.game.IsTutorialCompleted(TutorialAILoginRewardSubController.TUTORIAL_ID)) {
                return false;
            }
            
            //check continuous current login rewardId for next claim
            string loginRewardId = context.game.GetLoginRewardId();
            if (string.IsNullOrEmpty(loginRewardId)) {
                return false;
            }
            
            //check next claim time
            long remainSecs = context.game.GetLoginRewardSecTillNextClaim(loginRewardId);
            // A zero or negative remainder means a claim is available now.
            if (remainSecs > 0) {
                return false;
            }
            
            LoginReward loginReward = context.game.GetLoginReward(loginRewardId, false);
            // With no stored record the index goes from -1 to 0, meaning the first item. A record
            // with claimedIndex 2 yields 3 as the next item to claim.
            int claimedIndex = -1;
            if (loginReward != null) {
                claimedIndex = (int)loginReward.claimedIndex;
            }
            claimedIndex++;
            
            // check last claim index
            LoginRewardData rewardData = LoginRewardData.GetById(loginRewardId);
            if (rewardData == null) {
                return false;
            }
            
            // For example, with 7 items and claimedIndex 6, the next index is 7, so nothing is
            // left to claim and this returns false.
            if (claimedIndex >= rewardData.items.Length) {
                return false;
            }
            
            return true;
        }
        
        public override string GetTutorialId() => TUTORIAL_ID;
        
        public override bool IsLogAnalytics() => false;
        
        protected override string GetNextTutorialId() => TUTORIAL_NONE;
        
        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            context.ai.IncPauseLock(TUTORIAL_ID);
            
            LoginRewardOverlay overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<LoginRewardOverlay>(
                new SkyAssetPrefab(AssetLoadType.AssetBundle, "shared/loginrewards/prefabs", "LoginRewardOverlay"), null);
            overlay.Initialize(context.game, context.view);
            overlay.Open();

            // Waiting for the overlay to reach the front comes first. Otherwise the next loop
            // could see no front overlay before this one opens and finish at once.
            while (!(MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() is LoginRewardOverlay)) {
                yield return null;
            }

            // Waits until every overlay is closed. Any overlay opened on top of the reward overlay
            // also keeps the AI paused.
            while (MonoBehaviourSingleton<UIOverlayController>.instance.GetFrontOverlay() != null) {
                yield return null;
            }
            
            context.ai.DecPauseLock(TUTORIAL_ID);
        }

        /// <summary>
        /// The empty override replaces the base behaviour, so finishing this guide does nothing
        /// further here.
        /// </summary>
        public override void OnDone(GameLogicContext context) {
        }
    }
}
