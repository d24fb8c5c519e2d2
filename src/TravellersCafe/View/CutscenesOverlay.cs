using System.Collections.Generic;
using I2.Loc;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Cutscenes played one after another behind a fade; a tap on the background completes or moves on, skip ends.
    /// </summary>
    public class CutscenesOverlay : UIOverlay
    {
        public CutsceneView[] cutscenes;
        public CanvasGroup fadeCanvasGroup;
        public UIButton bgButton;
        public UIButton skipButton;

        public int CurCutsceneIndex { get; set; } = -1;

        /// <summary>
        /// The terms a blank prefab's cutscene types, by the prefab's asset name (the start data's).
        /// </summary>
        public static readonly Dictionary<string, string[]> textTermsByAsset = new Dictionary<string, string[]>();

        /// <summary>
        /// A blank prefab has no parts: the fade, one cutscene (typing the terms its asset lists) and the background and
        /// skip buttons (each runs its click) are made here, as the prefab's children.
        /// </summary>
        void Awake()
        {
            fadeCanvasGroup = fadeCanvasGroup ?? gameObject.AddComponent<CanvasGroup>();
            if (cutscenes == null || cutscenes.Length == 0)
            {
                GameObject cutscene = new GameObject("Cutscene");
                cutscene.transform.SetParent(transform, false);
                cutscenes = new[] { cutscene.AddComponent<CutsceneView>() };
                if (textTermsByAsset.TryGetValue(name, out string[] terms))
                {
                    cutscenes[0].textSequence = System.Array.ConvertAll(terms, term => new LocalizedString { mTerm = term });
                }
                cutscene.SetActive(false);
            }
            BlankPrefabParts.Add(this);
            bgButton.onClick.AddListener(OnBgButtonClick);
            skipButton.onClick.AddListener(OnSkipButtonClick);
        }

        public override void OnOpen() => CutscenesOverlayController.OnOpened(this);

        void OnDestroy() => CutscenesOverlayController.OnUnload(this);

        public void OnBgButtonClick() => CutscenesOverlayController.OnBgButtonClick(this);

        public void OnSkipButtonClick() => CutscenesOverlayController.OnSkipButtonClick(this);
    }
}
