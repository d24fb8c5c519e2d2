using System.Collections;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// One cookie tile of the dig map: its sprite, the crack shown as it loses hp, and its button.
    /// </summary>
    public class HarvestSpiceGridView : MonoBehaviour
    {
        public SkyAssetSpriteRenderer cookieRndr;
        public SkyAssetSpriteRenderer crackRndr;
        public SoftMask crackSoftMask;
        public Animator anim;
        public UIButton button;
        public System.Action onButtonClick;

        public HarvestSpiceMapView MapView { get; set; }
        public Vector2Int Pos { get; set; }
        public AssetData CrackMaskAsset { get; set; }

        /// <summary>
        /// A blank prefab has no parts: the sprites, crack mask and animator are made here, and the button, made anew on
        /// each copy, whose tap asks for a dig.
        /// </summary>
        void Awake()
        {
            button = new GameObject("Button", typeof(RectTransform), typeof(Button)).AddComponent<UIButton>();
            button.transform.SetParent(transform, false);
            button.onClick.AddListener(OnButtonClick);
            BlankPrefabParts.Add(this);
        }

        public void OnButtonClick() => onButtonClick?.Invoke();

        public void Initialize(HarvestSpiceMapView mapView, HarvestSpiceGrid grid) => HarvestSpiceGridViewController.Initialize(mapView, this, grid);
        public IEnumerator PlayAppear(float delay) => HarvestSpiceGridViewController.PlayAppear(this, delay);
        public void OnAnimEvent(string eventName) => HarvestSpiceGridViewController.OnAnimEvent(this, eventName);
        public void SetHp(short maxHp, short hp) => HarvestSpiceGridViewController.SetHp(this, maxHp, hp);
        public void OnTap() => HarvestSpiceGridViewController.OnTap(MapView, this);
        public void OnBreak() => HarvestSpiceGridViewController.OnBreak(MapView, this);
        public void Destroy() => HarvestSpiceGridViewController.Destroy(MapView, this);
    }
}
