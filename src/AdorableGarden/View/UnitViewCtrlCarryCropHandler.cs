/*
 * Drives how a unit looks while it carries a crop: it reacts to model state changes into and out
 * of the carry-crop state. On leaving, it clears the crop from the staff sprite, sets the animator
 * float "IsCarryCrop" to 0 and removes the icon. On entering, it does the reverse, using the
 * state's crop template id. It then builds a resource icon from the state's spec type and drop
 * count, taken from the units sub-view's pool when there is one. The old state is handled before
 * the new one, so a carry-crop to carry-crop change clears the look and then applies it again.
 */
using System.Collections;
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlCarryCropHandler : UnitViewCtrlIconHandler
    {
        public override IEnumerator OnUnitStateChanged(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl, UnitState oldState, UnitState newState)
        {
            UnitViewCtrlCarryCrop carryCropCtrl = ctrl as UnitViewCtrlCarryCrop;

            if (carryCropCtrl == null)
                yield break;

            // Leaving runs first, so the sprite crop, animator float and icon are reset before any
            // new carry state is applied.
            if (oldState is UnitStateCarryCrop)
            {
                StaffSprite ss = unitView.UnitSprite.GetComponent<StaffSprite>();
                ss?.SetCrop(null);

                unitView.UnitSprite.anim.SetFloat("IsCarryCrop", 0);

                RemoveIcon(game, gameView, carryCropCtrl);
            }

            if (newState is UnitStateCarryCrop)
            {
                UnitStateCarryCrop usCarryCrop = newState as UnitStateCarryCrop;

                StaffSprite ss = unitView.UnitSprite.GetComponent<StaffSprite>();
                // The crop template id from the new state picks what the staff sprite shows; a
                // sprite without a StaffSprite component is skipped.
                ss?.SetCrop(usCarryCrop.cropTemplateId);

                unitView.UnitSprite.anim.SetFloat("IsCarryCrop", 1);

                GameObject icon = InstantiateIconWithPool(game, gameView, carryCropCtrl);
                // The icon prefab is expected to carry a UIResourceInfo, which shows the state's
                // spec type and drop count.
                icon.GetComponent<UIResourceInfo>().Initialize(game, usCarryCrop.value.specType, usCarryCrop.value.dropCount);

                // Only units with a selectable object get their icon sized and pivoted over it;
                // others keep the icon's prefab layout.
                if (unitView.UnitSprite.selectableObj != null)
                {
                    RectTransform rtIcon = icon.transform as RectTransform;
                    unitView.UnitSprite.selectableObj.enabled = true;
                    Vector2 size = unitView.UnitSprite.selectableObj.GetSize();
                    Camera iconUICam = rtIcon.GetCanvas(false).worldCamera;
                    rtIcon.SetWorldSizeWithCurrentAnchors(size.x, size.y, worldCanvCam: iconUICam);
                    Vector2 offset = unitView.UnitSprite.selectableObj.GetCollider().offset;
                    // The pivot moves against the collider offset in proportion to the size: size
                    // (2,4) with offset (0.5,1) gives pivot (0.5-0.25, 0.5-0.25) = (0.25,0.25), so
                    // the icon lines up with the collider rather than the sprite origin.
                    rtIcon.pivot = new Vector2((0.5f - offset.x / size.x), (0.5f - offset.y / size.y));
                }
            }
            yield break;
        }

        private GameObject InstantiateIconWithPool(BaseGame game, BaseGameView gameView, UnitViewCtrlCarryCrop carryCtrl)
        {
            GameObject icon = null;

            UIObjectPool uiPool = null;
            // A missing UnitsSubView makes the pool null through the null-conditional, which
            // selects the non-pooled branch below.
            uiPool = gameView.GetSubView<UnitsSubView>()?.uiCarryCropPool; 

            if (uiPool != null)
            {
                icon = InstantiateIcon(game, gameView, carryCtrl, uiPool);
            }
            else
            {
                icon = InstantiateIcon(game, gameView, carryCtrl);
            }

            return icon;
        }
    }

}
