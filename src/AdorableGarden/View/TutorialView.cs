using System.Collections.Generic;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The tutorial overlay: the pointing hand, the highlight, the guide's speech dialog and the
    /// input targets allowed during a step (TutorialViewExt).
    /// </summary>
    public class TutorialView : MonoBehaviour
    {
        public Canvas canvas;
        public SkyAssetPrefab handPointerPrefab = new SkyAssetPrefab(AssetLoadType.Bundled, "meta/tutorial/prefabs", "TutorialHandPointer");
        public UIAnchor anchorSpeechDialog;
        public UIAnchor anchorHighlight;

        public Animator HandPointer { get; set; }
        public SelectiveInputTarget HandPointerTarget { get; set; }
        public UISpeechDialog SpeechDialog { get; set; }
        public TutorialHighlightWidget Highlight { get; set; }
        public List<SelectiveInputTarget> InputTargets { get; set; }

        /// <summary>
        /// Makes the parts its prefab would hold and does not.
        /// </summary>
        void Awake()
        {
            canvas = canvas != null ? canvas : gameObject.AddComponent<Canvas>();
            canvas.worldCamera = canvas.worldCamera != null ? canvas.worldCamera : GardenView.Part<Camera>(transform, "UICamera");
            anchorSpeechDialog = anchorSpeechDialog != null ? anchorSpeechDialog : Part("AnchorSpeechDialog");
            anchorHighlight = anchorHighlight != null ? anchorHighlight : Part("AnchorHighlight");
        }

        UIAnchor Part(string partName)
        {
            UIAnchor anchor = new GameObject(partName).AddComponent<UIAnchor>();
            anchor.transform.SetParent(transform, false);
            return anchor;
        }
    }
}
