/*
 * Base class for decor components that show a UI icon. Subclasses call InstantiateIcon and
 * RemoveIcon from their own state handlers and override OnButtonClick to handle taps. Both
 * InstantiateIcon overloads find the room view that holds the slot and build the icon at the
 * component's anchor, from either an object pool or a prefab. The result is stored in iconInstance
 * and then initialized. Unloading the decor removes any icon.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public class DecorViewCompUIIconController : DecorViewCompController
    {
        public override void OnUnload(CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
        {
            base.OnUnload(game, gameView, decorView, comp);

            // A component of another type casts to null, and RemoveIcon ignores null.
            RemoveIcon(game, gameView, comp as DecorViewCompUIIcon);
        }

        protected GameObject InstantiateIcon(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp, UI.UIObjectPool objectPool)
        {
            var room = game.GetRoomByDecorSlot(comp.DecorView.DecorSlotId);
            var roomView = gameView.GetRoomViewByRoomId(room.templateId);

            // The current iconInstance is passed in and replaced by the result, so the field holds
            // what ViewUtil returned.
            comp.iconInstance = ViewUtil.InstantiateUI(gameView, comp.iconInstance, objectPool, roomView, comp.locIcon);

            InitializeIcon(game, gameView, comp);

            return comp.iconInstance;
        }

        protected GameObject InstantiateIcon(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp, SkyAssetPrefab prefab = null)
        {
            var room = game.GetRoomByDecorSlot(comp.DecorView.DecorSlotId);
            var roomView = gameView.GetRoomViewByRoomId(room.templateId);

            // A null prefab falls back to the component's default iconPrefab.
            comp.iconInstance = ViewUtil.InstantiateUI(gameView, comp.iconInstance, prefab ?? comp.iconPrefab, roomView, comp.locIcon);

            InitializeIcon(game, gameView, comp);

            return comp.iconInstance;
        }

        protected virtual void RemoveIcon(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp)
        {
            if (comp?.iconInstance != null)
            {
                if (comp.isIconButton)
                {
                    var button = comp.iconInstance.GetComponent<UICafeObjectButton>();
                    if (button != null)
                    {
                        button.onClick -= () => { OnButtonClick(game, gameView, comp); };
                    }
                }

                ViewUtil.RemoveUI(comp.iconInstance);
                // Clearing the field lets later null checks, such as the early returns in
                // subclasses, see that no icon exists.
                comp.iconInstance = null;
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to act on a tap.
        /// </summary>
        protected virtual void OnButtonClick(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp)
        {
        }

        private void InitializeIcon(CoreGame game, CoreGameView gameView, DecorViewCompUIIcon comp)
        {
            if (comp.iconInstance != null)
            {
                if (comp.isIconButton)
                {
                    var button = comp.iconInstance.GetComponent<UICafeObjectButton>();
                    if (button != null)
                    {
                        // Assigning replaces the handler of an earlier call, so a remade icon
                        // answers a tap once.
                        button.onClick -= () => { OnButtonClick(game, gameView, comp); };
                        button.onClick = () => { OnButtonClick(game, gameView, comp); };
                    }
                }
                // Snaps the icon to the anchor's world position each time it is made or remade.
                comp.iconInstance.transform.position = comp.locIcon.position;
            }
        }
    }
}
