/*
 * Drives one cookie tile's view on the dig map: its setup, appear, crack, hit, break and destroy
 * presentation. The map controller calls Initialize right after instantiating a view, then
 * PlayAppear, then SetHp, OnTap, OnBreak or Destroy as dig results arrive. SetCookieSprite stores
 * a crack mask asset on the view, and SetHp later shows or releases that mask. Removing the
 * GameObject is left to the animator: Destroy only starts the animation, and the view is deleted
 * when its "Destroyed" animation event reaches OnAnimEvent.
 */
using System.Collections;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice {
    public static class HarvestSpiceGridViewController {

        /// <summary>
        /// Animator state tag that PlayAppear waits for; the appear animation counts as finished
        /// once layer 0 is in a state carrying this tag.
        /// </summary>
        private const string TAG_IDLE = "Idle";

        /// <summary>
        /// Sprites are assigned before SetHp because SetHp checks the CrackMaskAsset that
        /// SetCookieSprite stores on the view.
        /// </summary>
        public static void Initialize(HarvestSpiceMapView mapView, HarvestSpiceGridView gridView, HarvestSpiceGrid grid) {
            gridView.MapView = mapView;
            gridView.Pos = grid.pos;
            SetCookieSprite(gridView, grid.tileSetId, grid.tileSetIndex);
            SetHp(gridView, grid.maxHp, grid.hp);
        }

        /// <summary>
        /// Waits the given delay, fires the Appear trigger, then polls layer 0 once per frame until
        /// its state has the Idle tag, so a caller yielding on this coroutine resumes only after
        /// the tile has settled.
        /// </summary>
        public static IEnumerator PlayAppear(HarvestSpiceGridView gridView, float delay) {
            yield return new WaitForSeconds(delay);
            gridView.anim.SetTrigger("Appear");
            var tagCheck = TAG_IDLE;
            var stateInfo = gridView.anim.GetCurrentAnimatorStateInfo(0);
            while (!stateInfo.IsTag(tagCheck)) {
                yield return null;
                stateInfo = gridView.anim.GetCurrentAnimatorStateInfo(0);
            }
        }

        /// <summary>
        /// Only the "Destroyed" event is handled; any other event name is ignored.
        /// </summary>
        public static void OnAnimEvent (HarvestSpiceGridView gridView, string eventName) {
            if (eventName == "Destroyed") {
                OnDestroyDone(gridView);
            }
        }

        /// <summary>
        /// Full hp hides the crack and releases its mask; hp from 1 up to maxHp - 1 shows it, e.g.
        /// maxHp 3 and hp 2 shows the crack. Hp of zero or less changes nothing here, since the map
        /// controller destroys such views.
        /// </summary>
        public static void SetHp(HarvestSpiceGridView gridView,short maxHp, short hp) {
            if (gridView == null) return;
            if (hp >= maxHp) {
                gridView.crackRndr.gameObject.SetActive(false);
                gridView.crackSoftMask.enabled = false;
                HarvestSpiceCookieCracks.Instance.ReleaseCrackSprite(gridView.CrackMaskAsset);
            } else if (hp > 0) {
                if (gridView.CrackMaskAsset != null) {
                    gridView.crackRndr.gameObject.SetActive(true);
                    gridView.crackSoftMask.enabled = true;
                } else {
                    SkyDebug.LogWarning("[HarvestSpiceGridViewController] Crack asset not set!");
                }
            }
        }

        public static void OnTap(HarvestSpiceMapView mapView, HarvestSpiceGridView gridView) {
            var vfx = mapView.vfxCookieTapPool.Get();
            vfx.transform.position = gridView.transform.position;
        }

        public static void OnBreak(HarvestSpiceMapView mapView, HarvestSpiceGridView gridView) {
            gridView.anim.SetTrigger("Break");
        }

        /// <summary>
        /// Spawns the destroy effect at the tile and starts its Destroy animation; the GameObject
        /// itself survives until the Destroyed animation event.
        /// </summary>
        public static void Destroy(HarvestSpiceMapView mapView, HarvestSpiceGridView gridView) {
            var vfx = mapView.vfxCookieDestroyPool.Get();
            vfx.transform.position = gridView.transform.position;
            gridView.anim.SetTrigger("Destroy");
        }

        #region Private

        private static void OnDestroyDone(HarvestSpiceGridView gridView) {
            Object.Destroy(gridView.gameObject);
        }
        
        /// <summary>
        /// The tile set's own crack is tried first; when it yields no sprite, a random crack from
        /// the shared HarvestSpiceCookieCracks pool is used instead.
        /// </summary>
        private static void SetCookieSprite(HarvestSpiceGridView gridView, string tileSetId, int tileSetIndex) {
            var tileSet = HarvestSpiceTileSetCollection.Instance.GetTileSetById(tileSetId) as HarvestSpiceCookieTileSet;
            // set cookie sprite
            var cookieSprite = tileSet.spriteAssets[tileSetIndex];
            gridView.cookieRndr.SetAndUpdateSprite(cookieSprite);
            // set crack sprite
            tileSet.GetRandomCrackSprite(out var crackSprite, out var crackMaskAsset, out var crackMask);
            if (crackSprite == null) {
                HarvestSpiceCookieCracks.Instance.GetRandomCrackSprite(out crackSprite, out crackMaskAsset, out crackMask);
            }
            gridView.crackRndr.SetAndUpdateSprite(crackSprite);
            gridView.CrackMaskAsset = crackMaskAsset;
            gridView.crackSoftMask.AlphaMask = crackMask;
        }

        #endregion
    }
}
