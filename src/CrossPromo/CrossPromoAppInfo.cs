using System;
using UnityEngine;
using UnityEngine.UI;
using BlankPrefabParts = Miraren.TravellersCafe.View.BlankPrefabParts;

namespace Miraren.CrossPromo
{
    /// <summary>
    /// The install card of one promoted app; its button reports the app id to onClick.
    /// </summary>
    public class CrossPromoAppInfo : MonoBehaviour
    {
        public Button installButton;
        public event Action<string> onClick;

        public string AppId { get; private set; }

        /// <summary>
        /// A blank prefab has no parts: the install button is made here.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);

        public void Initialize(string appId)
        {
            AppId = appId;
            if (installButton != null)
            {
                installButton.onClick.RemoveListener(OnInstallButtonClick);
                installButton.onClick.AddListener(OnInstallButtonClick);
            }
        }

        public void OnInstallButtonClick()
        {
            onClick?.Invoke(AppId);
        }
    }
}
