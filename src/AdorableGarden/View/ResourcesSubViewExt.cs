/*
 * Keeps a registry, ResourceViews, of the resource views under a resources sub view: those in its
 * resource view list, plus hidden views created on demand under a separate parent. Lookups by spec
 * type go through this registry. GetLootFlyUpReceiver picks the receiver with the highest priority
 * among views of a type. Showing or hiding the sub view shifts every registered receiver's
 * priority by 10. A hidden view is created only when no view of its type is registered, and
 * removal destroys every registered view of that type.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    public static class ResourcesSubViewExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void OnInitialize(BaseGame game, BaseGameView gameView, ResourcesSubView subView)
        {
            // The list is added under the anchor, or reused if already there. Its views are
            // initialized first and then each one is registered.
            subView.ResourceViewList = subView.anchorResourceViews.AddOrGetChild<ResourceViewList>();
            if (subView.ResourceViewList != null)
            {
                subView.ResourceViewList.Initialize(game, gameView);
                foreach (var resourceView in subView.ResourceViewList.resourceViews)
                {
                    RegisterResourceView(game, gameView, subView, resourceView);
                }
            }
        }

        public static void OnViewDisplayChanged(BaseGame game, BaseGameView gameView, ResourcesSubView subView, bool isDisplay)
        {
            if (subView.ResourceViews != null)
            {
                // Showing adds 10 and hiding subtracts 10, so these calls must come in matched
                // pairs. Two shows in a row leave the receivers 20 above their base.
                int priority = isDisplay ? 10 : -10;
                foreach (ResourceView ele in subView.ResourceViews)
                {
                    if (ele?.lootFlyUpReceiver != null)
                    {
                        ele.lootFlyUpReceiver.priority += priority;

                    }
                }
            }
        }

        public static void OnHeadsUpDisplayChanged(BaseGame game, BaseGameView gameView, ResourcesSubView subView, string requestId, bool isDisplay, bool isInstant, bool isIncludeResources)
        {

        }

        public static LootFlyUpReceiver GetLootFlyUpReceiver(BaseGame game, BaseGameView gameView, ResourcesSubView subView, SpecType specType)
        {
            if (subView.ResourceViews != null)
            {
                LootFlyUpReceiver ret = null;
                foreach (ResourceView ele in subView.ResourceViews)
                {
                    if (ele?.specType == specType && ele.lootFlyUpReceiver != null)
                    {
                        // Ties keep the view registered first. For example, with a list view at
                        // priority 0 and a hidden view at 5 for the same type, the hidden view's
                        // receiver is returned.
                        if (ret == null || ele.lootFlyUpReceiver.priority > ret.priority)
                        {
                            ret = ele.lootFlyUpReceiver;
                        }
                    }
                }
                // Null when no view of the type has a receiver.
                return ret;
            }
            return null;
        }

        public static ResourceView GetResourceView(BaseGame game, BaseGameView gameView, ResourcesSubView subView, SpecType specType)
        {
            if (subView.ResourceViews != null)
            {
                foreach (ResourceView ele in subView.ResourceViews)
                {
                    if (ele != null && ele.specType == specType)
                    {
                        return ele;
                    }
                }
            }
            return null;
        }

        public static ResourceView AddOrGetHiddenResourceView(BaseGame game, BaseGameView gameView, ResourcesSubView subView, SpecType specType, SkyAssetPrefab resourceViewPrefab)
        {
            // Any registered view of this type, hidden or from the list, is returned instead of
            // creating a new one.
            var resourceView = GetResourceViewBySpecType(game, gameView, subView, specType);
            if (resourceView == null)
            {
                // A prefab passed in takes precedence over the sub view's default hidden prefab.
                resourceView = (resourceViewPrefab ?? subView.hiddenResourcePrefab).Instantiate<ResourceView>();
                // Passing false keeps the prefab's local position, rotation and scale under the
                // new parent rather than its world values.
                resourceView.transform.SetParent(subView.hiddenResourceParent, false);
                // The spec type is set before Initialize so the view reads the right count. The
                // view is then registered so that lookups and priority shifts include it.
                resourceView.SetSpecType(specType);
                resourceView.Initialize(game, gameView);
                RegisterResourceView(game, gameView, subView, resourceView);
            }
            return resourceView;
        }

        public static void RemoveHiddenResourceView(BaseGame game, BaseGameView gameView, ResourcesSubView subView, SpecType specType)
        {
            var resourceViews = GetResourceViewsBySpecType(game, gameView, subView, specType);
            if (resourceViews == null)
            {
                return;
            }
            foreach (var resourceView in resourceViews)
            {
                // Unregistered before it is destroyed, so lookups stop returning it.
                UnregisterResourceView(game, gameView, subView, resourceView);
                UnityEngine.Object.Destroy(resourceView.gameObject);
            }
        }

        /// <summary>
        /// Returns the first match in registration order.
        /// </summary>
        static ResourceView GetResourceViewBySpecType(BaseGame game, BaseGameView gameView, ResourcesSubView subView, SpecType specType)
        {
            if (subView.ResourceViews != null)
            {
                foreach (var resourceView in subView.ResourceViews)
                {
                    if (resourceView?.specType == specType)
                    {
                        return resourceView;
                    }
                }
            }
            return null;
        }
        static List<ResourceView> GetResourceViewsBySpecType(BaseGame game, BaseGameView gameView, ResourcesSubView subView, SpecType specType)
        {
            var ret = new List<ResourceView>();
            if (subView.ResourceViews != null)
            {
                foreach (var resourceView in subView.ResourceViews)
                {
                    if (resourceView?.specType == specType)
                    {
                        ret.Add(resourceView);
                    }
                }
            }
            return ret;
        }

        static void RegisterResourceView(BaseGame game, BaseGameView gameView, ResourcesSubView subView, ResourceView resourceView)
        {
            if(subView.ResourceViews == null)
            {
                subView.ResourceViews = new List<ResourceView>();
            }
            // Contains keeps each view registered only once, so repeated registration does not
            // apply the priority shift twice.
            if (!subView.ResourceViews.Contains(resourceView))
            {
                subView.ResourceViews.Add(resourceView);
            }
        }

        static void UnregisterResourceView(BaseGame game, BaseGameView gameView, ResourcesSubView subView, ResourceView resourceView)
        {
            if (resourceView == null)
            {
                return;
            }
            if (subView.ResourceViews != null)
            {
                // Walking backwards lets RemoveAt run without skipping entries. Null entries found
                // before the target, such as destroyed objects, which compare equal to null in
                // Unity, are pruned, and the loop stops at the target.
                for (int i = subView.ResourceViews.Count - 1; i >= 0; i--)
                {
                    if (subView.ResourceViews[i] == null)
                    {
                        subView.ResourceViews.RemoveAt(i);
                    }
                    else if (subView.ResourceViews[i] == resourceView)
                    {
                        subView.ResourceViews.RemoveAt(i);
                        break;
                    }
                }
            }
        }
    }
}
