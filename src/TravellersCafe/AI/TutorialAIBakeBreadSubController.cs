/*
 * Registers the "BakeBread" step and names "FeedBread" as the step after it. Its ExecuteTutorial
 * ends on the first resume without showing anything, so this step has no on-screen content of its
 * own.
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
    public class TutorialAIBakeBreadSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "BakeBread";
        
        public override string GetTutorialId() => TUTORIAL_ID;
        protected override string GetNextTutorialId() => "FeedBread";
        
        /// <summary>
        /// Ends immediately. No locks, dialogs or analytics are involved.
        /// </summary>
        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            yield break;
        }
    }
}
