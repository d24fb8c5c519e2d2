/*
 * One board cell. Its map view, position and crack mask asset are set through properties. Setup,
 * the appear animation, hit points, taps, breaking and destruction forward to
 * CookieCrackerGridViewExt.
 */
using System.Collections;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One cookie cell of the board: its sprites, crack mask and animator; a tap fires onButtonClick.
    /// </summary>
    public partial class CookieCrackerGridView : MonoBehaviour
    {
        public SkyAssetSpriteRenderer cookieRndr;
        public SkyAssetSpriteRenderer crackRndr;
        public SoftMask crackSoftMask;
        public Animator anim;
        public System.Action onButtonClick;
        public CookieCrackerMapView MapView { get; set; }
        public Vector2Int Pos { get; set; }
        public AssetData CrackMaskAsset { get; set; }

        /// <summary>
        /// With no listener assigned, a click does nothing, because of the null-conditional call.
        /// </summary>
        public void OnButtonClick() => onButtonClick?.Invoke();
        public void Initialize(BaseGame game, CookieCrackerMapView mapView, CookieCrackerGrid grid) => CookieCrackerGridViewExt.Initialize(game, mapView, this, grid);
        /// <summary>
        /// Returns an IEnumerator that only does work when the caller iterates it, for example as a
        /// coroutine.
        /// </summary>
        public IEnumerator PlayAppear(float delay) => CookieCrackerGridViewExt.PlayAppear(this, delay);
        public void OnAnimEvent(string eventName) => CookieCrackerGridViewExt.OnAnimEvent(this, eventName);
        /// <summary>
        /// Hit points are passed as short, so both values must fit in -32768 to 32767.
        /// </summary>
        public void SetHp(short maxHp, short hp) => CookieCrackerGridViewExt.SetHp(this, maxHp, hp);
        /// <summary>
        /// OnTap, OnBreak and Destroy pass MapView as it is currently set, so it must be assigned
        /// before they run.
        /// </summary>
        public void OnTap() => CookieCrackerGridViewExt.OnTap(MapView, this);
        public void OnBreak() => CookieCrackerGridViewExt.OnBreak(MapView, this);
        public void Destroy() => CookieCrackerGridViewExt.Destroy(MapView, this);
    }
}
