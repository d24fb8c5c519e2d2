/*
 * Drives a single cookie tile on the board. Initialize ties the tile to its map view and grid
 * position, picks cookie and crack sprites from the current festival's tile set, and shows cracks
 * to match the tile's hp. Animation runs through Animator triggers ("Appear", "Break", "Destroy").
 * The GameObject is only destroyed when the animation raises the "Destroyed" event through
 * OnAnimEvent, so calling Destroy just starts that animation. PlayAppear waits until the animator
 * reaches a state tagged Idle.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Miraren.AdorableGarden.View
{
    public static class CookieCrackerGridViewExt
    {
        /// <summary>
        /// PlayAppear treats the appear animation as finished once the base layer's current state
        /// carries this tag.
        /// </summary>
        private const string TAG_IDLE = "Idle";

        public static void Initialize(Model.BaseGame game, CookieCrackerMapView mapView, CookieCrackerGridView gridView, Model.CookieCrackerGrid grid)
        {
            gridView.MapView = mapView;

            gridView.Pos = grid.pos;

            // SetCookieSprite must run before SetHp, because it assigns the CrackMaskAsset that
            // SetHp checks.
            SetCookieSprite(game, gridView, grid.tileSetId, grid.tileSetIndex);
            SetHp(gridView, grid.maxHp, grid.hp);
        }

        public static  IEnumerator PlayAppear(CookieCrackerGridView gridView, float delay)
        {
            // The caller passes a random delay so that tiles appear one after another instead of
            // all at once.
            yield return new WaitForSeconds(delay);

            gridView.anim.SetTrigger("Appear");

            string tagCheck = TAG_IDLE;
            AnimatorStateInfo curAnimState = gridView.anim.GetCurrentAnimatorStateInfo(0);
            // This polls once per frame, so the coroutine only ends when the animator reaches an
            // Idle-tagged state.
            while(!curAnimState.IsTag(tagCheck))
            {
                yield return null;
                curAnimState = gridView.anim.GetCurrentAnimatorStateInfo(0);
            }
        }

        public static void OnAnimEvent(CookieCrackerGridView gridView, string eventName)
        {
            if (eventName == "Destroyed")
            {
                OnDestroyDone(gridView);
            }
        }

        public static void SetHp(CookieCrackerGridView gridView, short maxHp, short hp)
        {
            if (gridView == null)
                return;

            // With full hp the crack overlay is hidden and its mask texture unloaded. With hp
            // between 1 and maxHp-1 it is shown if a mask exists. At hp 0 or below nothing changes
            // here, because the map view destroys the tile instead.
            if (hp >= maxHp)
            {
                //Crack should be clear
                gridView.crackRndr.gameObject.SetActive(false);
                gridView.crackSoftMask.enabled = false;
                CookieCrackerViewUtil.ReleaseCrackSprite(gridView.CrackMaskAsset);
            }
            else if (hp > 0)
            {
                if (gridView.CrackMaskAsset != null)
                {
                    gridView.crackRndr.gameObject.SetActive(true);
                    gridView.crackSoftMask.enabled = true;
                }
                else
                {
                    SkyDebug.LogWarning($"[{nameof(CookieCrackerGridViewExt)}] Crack asset not set!");
                }
            }
        }

        public static void OnTap(CookieCrackerMapView mapView, CookieCrackerGridView gridView)
        {
            // The pooled tap effect is placed at the tile's world position.
            GameObject tapVfx = mapView.vfxCookieTapPool.Get();
            tapVfx.transform.position = gridView.transform.position;
        }

        public static void OnBreak(CookieCrackerMapView mapView, CookieCrackerGridView gridView)
        {
            gridView.anim.SetTrigger("Break");
        }

        public static void Destroy(CookieCrackerMapView mapView, CookieCrackerGridView gridView)
        {
            // The pooled destroy effect plays at once. The GameObject itself is removed later,
            // when the "Destroy" animation raises its "Destroyed" event.
            GameObject destroyVfx = mapView.vfxCookieDestroyPool.Get();
            destroyVfx.transform.position =  gridView.transform.position;

            gridView.anim.SetTrigger("Destroy");
        }
        
        private static void OnDestroyDone(CookieCrackerGridView gridView)
        {
            UnityEngine.Object.Destroy(gridView.gameObject);  
        }

        private static void SetCookieSprite(Model.BaseGame game, CookieCrackerGridView gridView, string tileSetId, int tileSetIndex)
        {
            var festivalCtrl = AI.FestivalController.GetCurFestivalController(game) as AI.FestivalCookieCrackerController;
            // The grid's tileSetId selects a cookie tile set from the current festival controller,
            // and tileSetIndex selects one of that set's sprites.
            var tileSet =  festivalCtrl.GetTileSetCollection().GetTileSetById(tileSetId)
                    as Template.CookieCrackerCookieTileSet;

            var spriteAsset = tileSet.spriteAssets[tileSetIndex];
            gridView.cookieRndr.SetAndUpdateSprite(spriteAsset);
                
            Miraren.SkyAssetSprite crackSprite;
            AssetData crackMaskAsset;
            Texture2D crackMask;
            tileSet.GetRandomCrackSprite(out crackSprite, out crackMaskAsset , out crackMask);
            
            // When the tile set gives no crack sprite, a random one comes from the festival-wide
            // crack pool instead.
            if (crackSprite == null)
            {   
                CookieCrackerViewUtil.GetRandomCrackSprite(festivalCtrl, out crackSprite, out crackMaskAsset, out crackMask);
            }

            gridView.crackRndr.SetAndUpdateSprite(crackSprite);
            gridView.CrackMaskAsset = crackMaskAsset;

            // The loaded mask texture shapes the soft mask, which limits the crack overlay to its
            // outline.
            gridView.crackSoftMask.AlphaMask = crackMask;
        }

    }
}
