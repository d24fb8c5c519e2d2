using System;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A button floating over a unit or decor (its icon); a tap fires onClick.
    /// </summary>
    public class UICafeObjectButton : MonoBehaviour
    {

        public Action onClick;

        void Awake()
        {
            Button button = GetComponent<Button>() ?? gameObject.AddComponent<Button>();
            button.onClick.AddListener(OnButtonClick);
        }

        /// <summary>
        /// Drops the click handlers before the button goes back to its pool.
        /// </summary>
        public void Unload()
        {
            onClick = null;
        }

        public void OnButtonClick()
        {
            onClick?.Invoke();
        }
    }
}
