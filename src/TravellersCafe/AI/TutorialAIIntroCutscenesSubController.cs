/*
 * Plays the intro cutscene overlay as the "IntroCutscenes" step and names "FirstGuest" as the next
 * step. The coroutine logs analytics step 1, then loads the cutscene overlay prefab from an asset
 * bundle through the overlay controller. It returns only after that overlay reports it is closed.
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
    public class TutorialAIIntroCutscenesSubController : TutorialAISubController {
        public const string TUTORIAL_ID = "IntroCutscenes";
        
        public override string GetTutorialId() => TUTORIAL_ID;
        protected override string GetNextTutorialId() => "FirstGuest";
        
        public override IEnumerator ExecuteTutorial(GameLogicContext context) {
            SkyAnalytics.LogTutorialStep(TUTORIAL_ID, 1, "start"); //start tutorial
            
            var cutsceneAsset = new SkyAssetPrefab(AssetLoadType.AssetBundle, "cutscenes/intro/prefabs", "CutscenesIntroOverlay");
            var cutsceneOverlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<CutscenesOverlay>(cutsceneAsset);
            
            // Polls once per frame. The coroutine, and so the step after it, finishes only once
            // the player has closed the cutscenes.
            while (cutsceneOverlay.isOpen) {
                yield return null;
            }
        }
    }
}
