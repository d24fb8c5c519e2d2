using System;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// A speech bubble that shows a queue of messages one after another, with an icon on one side.
    /// </summary>
    public class UISpeechDialog : MonoBehaviour
    {
        public enum Position
        {
            Left,
            Right,
            TOP,
            BOTTOM,
            LEFT = Left,
            UpperLeft = Left,
            BOTTOM_LEFT = Left,
            left = Left,
            RIGHT = Right,
            right = Right,
            TOP_RIGHT = Right,
            UnderRight = Right
        }

        public Animator anim;
        public UIWidget widget;
        public TMP_Text dialogText;
        public UIAnchor anchorIcon;
        public CanvasGroup canvasGroup;
        public GameObject readyToNextIcon;
        public UIButton nextButton;

        public Coroutine DisplayCoroutine { get; set; }
        public bool IsDisplayed { get; set; }
        public StringParamLoc[] MessageQueue { get; set; }
        public int CurMessageIndex { get; set; }

        /// <summary>
        /// Makes the parts its prefab would hold and does not (the next button moving to the next message).
        /// </summary>
        void Awake()
        {
            anim = anim != null ? anim : gameObject.AddComponent<Animator>();
            canvasGroup = canvasGroup != null ? canvasGroup : gameObject.AddComponent<CanvasGroup>();
            widget = widget != null ? widget : Part<UIWidget>("Widget");
            dialogText = dialogText != null ? dialogText : Part<TextMeshProUGUI>("Text");
            anchorIcon = anchorIcon != null ? anchorIcon : Part<UIAnchor>("AnchorIcon");
            if (nextButton == null)
            {
                nextButton = Part<UnityEngine.UI.Button>("NextButton").gameObject.AddComponent<UIButton>();
                nextButton.onClick.AddListener(MoveToNext);
            }
            readyToNextIcon = readyToNextIcon != null ? readyToNextIcon : Part<Transform>("ReadyToNextIcon").gameObject;
        }

        T Part<T>(string partName) where T : Component
        {
            GameObject part = new GameObject(partName);
            part.transform.SetParent(transform, false);
            return part.GetComponent<T>() ?? part.AddComponent<T>();
        }

        public void Show(StringParamLoc[] messages) => UISpeechDialogExt.Show(this, messages);

        public void Hide() => UISpeechDialogExt.Hide(this);

        public virtual void MoveToNext() => UISpeechDialogExt.MoveToNext(this);

        public void SetIcon(Action<UIAnchor> setIconAction) => UISpeechDialogExt.SetIcon(this, setIconAction);

        public void SetIconPosition(Position iconPosition) => UISpeechDialogExt.SetIconPosition(this, iconPosition);

        public void SetIsInteractable(bool isInteractable) => UISpeechDialogExt.SetIsInteractable(this, isInteractable);

        public IEnumerator WaitUntilHidden() => UISpeechDialogExt.WaitUntilHidden(this);

        /// <summary>
        /// Unloads the icon of the message shown; the dialog stays for the next message, which sets its own icon.
        /// </summary>
        public void Unload()
        {
            anchorIcon.Unload();
        }
    }
}
