using Miraren.UI;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.Tutorial
{
    /// <summary>
    /// The game view's tutorial layer: speech bubbles, arrows, highlights and the tapping and swiping hands that
    /// TutorialSubViewController shows.
    /// </summary>
    public class TutorialSubView : MonoBehaviour
    {
        public Canvas tutorialCanvas;
        public UnitSpeechBubble fullSpeechBubble;
        public SpeechBubble smallSpeechBubble;
        public UIWidget arrowWidget;
        public UIObjectPool arrowPool;
        public UIWidget highlightWidget;
        public UIObjectPool highlightPool;
        public TutorialTapPointer tapPointer;
        public SkyAssetPrefab swipingHandPrefab;
        public GameObject SwipingHand { get; set; }

        /// <summary>
        /// Makes the layer's parts (the art is not part of the logic layer, so each is a blank object).
        /// </summary>
        void Awake()
        {
            tutorialCanvas ??= gameObject.AddComponent<Canvas>();
            fullSpeechBubble ??= AddPart<UnitSpeechBubble>("FullSpeechBubble", typeof(UnityEngine.UI.Button));
            smallSpeechBubble ??= AddPart<SpeechBubble>("SmallSpeechBubble", typeof(UnityEngine.UI.Button));
            arrowWidget ??= AddPart<UIWidget>("ArrowWidget");
            arrowPool ??= arrowWidget.gameObject.AddComponent<UIObjectPool>();
            highlightWidget ??= AddPart<UIWidget>("HighlightWidget");
            highlightPool ??= highlightWidget.gameObject.AddComponent<UIObjectPool>();
            tapPointer ??= AddPart<TutorialTapPointer>("TapPointer");
            tapPointer.pointer ??= AddPart<TutorialPointer>("Pointer");
            swipingHandPrefab ??= new SkyAssetPrefab(AssetLoadType.Resource, "tutorial/prefabs", "SwipingHand");
            fullSpeechBubble.gameObject.SetActive(false);
            smallSpeechBubble.gameObject.SetActive(false);
            arrowWidget.Hide();
            highlightWidget.Hide();
            tapPointer.pointer.Stop();
        }

        /// <summary>
        /// A blank part, with the components its prefab carries before its own (a speech bubble's tap is its Button).
        /// </summary>
        T AddPart<T>(string partName, params System.Type[] components) where T : Component
        {
            T part = new GameObject(partName, components).AddComponent<T>();
            part.transform.SetParent(transform, false);
            return part;
        }
    }
}
