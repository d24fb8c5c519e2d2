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
        public LocalizedString[] textSequence;

        public int CurTextIndex { get; set; } = -1;
        public float PrintDelay { get; set; } = -1f;

        void LateUpdate() => CutsceneViewController.OnLateUpdate(this, Time.deltaTime);

        public void OnSkipOrNext() => CutsceneViewController.OnSkipOrNext(this);
    }
}
