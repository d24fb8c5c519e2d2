using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class BreadInfo
    {
        /// <summary>
        /// A blank prefab has no parts: its animator (a baked bread's) and the curve a baked bread flies along into storage,
        /// with its end point, are made here.
        /// </summary>
        void Awake()
        {
            if (GetComponent<Animator>() == null)
            {
                gameObject.AddComponent<Animator>();
            }
            if (transform.Find("HideCurve/CurveEndPoint") == null)
            {
                Transform hideCurve = new GameObject("HideCurve").transform;
                hideCurve.SetParent(transform, false);
                new GameObject("CurveEndPoint").transform.SetParent(hideCurve, false);
            }
        }
    }
}
