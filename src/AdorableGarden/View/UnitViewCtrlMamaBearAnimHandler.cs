/*
 * Plays the mama bear's item-drop animation when her item box updates. On initialize it caches the
 * Animator from the unit's sprite on the control. It re-reads the Animator whenever the sprite
 * changes. It fires the "DropItem" trigger only for updates to the box with the id
 * "MamaBearItemBox".
 */
using UnityEngine;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public class UnitViewCtrlMamaBearAnimHandler : UnitViewCtrlHandler
    {
        public const string AnimParam_DropItem = "DropItem";

        public override void OnInitialize(BaseGame game, BaseGameView gameView, UnitView unitView, UnitViewCtrl ctrl)
        {
            base.OnInitialize(game, gameView, unitView, ctrl);
            UnitViewCtrlMamaBearAnim mamaBearCtrl = ctrl as UnitViewCtrlMamaBearAnim;
            // The Animator is cached right after base initialize so item box events can fire the
            // trigger.
            OnSpriteChanged(game, gameView, mamaBearCtrl);
        }

        public static void OnModelEventItemBoxUpdated(BaseGame game, BaseGameView gameView, UnitViewCtrlMamaBearAnim ctrl, ModelEventItemBoxUpdatedData eventData)
        {
            // Any other item box id is ignored; a null cached Animator skips the trigger.
            if(eventData.itemBoxId ==  "MamaBearItemBox")
            {
                ctrl.Anim?.SetTrigger(AnimParam_DropItem);
            }
        }

        public static void OnSpriteChanged(BaseGame game, BaseGameView gameView, UnitViewCtrlMamaBearAnim ctrl)
        {
            // Call this again after the sprite is replaced, or the trigger would go to the old
            // sprite's Animator.
            ctrl.Anim = ctrl.UnitView.UnitSprite.GetComponent<Animator>();
        }
    }
    
}
