using I2.Loc;
using RedBlueGames.Tools.TextTyper;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// One cutscene: its texts typed one after another, with an arrow shown once a text is done.
    /// </summary>
    public class CutsceneView : MonoBehaviour
    {
        public TextTyper textTyper;
        public GameObject nextArrow;
        public Animator anim;
        public LocalizedString[] textSequence = new LocalizedString[0];

        public int CurTextIndex { get; set; } = -1;
        public float PrintDelay { get; set; } = -1f;

        /// <summary>
        /// A blank prefab has no parts: the typer (with the text it types into), animator and arrow are made here.
        /// </summary>
        void Awake()
        {
            textTyper = textTyper ?? gameObject.AddComponent<TMPro.TextMeshProUGUI>().gameObject.AddComponent<TextTyper>();
            anim = anim ?? gameObject.AddComponent<Animator>();
            if (nextArrow == null)
            {
                nextArrow = new GameObject("NextArrow");
                nextArrow.transform.SetParent(transform, false);
            }
        }

        void LateUpdate() => CutsceneViewController.OnLateUpdate(this, Time.deltaTime);

        public void OnSkipOrNext() => CutsceneViewController.OnSkipOrNext(this);
    }
}
