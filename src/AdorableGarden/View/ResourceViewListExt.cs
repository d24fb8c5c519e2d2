/*
 * Manages a list of resource views, each tied to one spec type, and the fly-up priority they
 * share. Views come either from the list as set up or from a pool. AddResourceView returns a view
 * that already shows the type instead of adding a second one, and RemoveResourceView hides,
 * unloads and drops the last view of a type. Every view added or initialized here gets the list's
 * flyUpPriority on its receiver, and SetFlyUpPriority updates the stored value and all current
 * receivers.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using UnityEngine.UI;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{

    public static class ResourceViewListExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void OnInitialize(BaseGame game, BaseGameView gameView, ResourceViewList viewList)
        {
            // Null entries are skipped, here and in the other loops.
            foreach (var ele in viewList.resourceViews)
            {
                if (ele != null)
                {
                    ele.Initialize(game, gameView);
                    if (ele.lootFlyUpReceiver != null)
                    {
                        ele.lootFlyUpReceiver.priority = viewList.flyUpPriority;
                    }
                }
            }
        }

        public static void SetFlyUpPriority(BaseGame game, BaseGameView gameView, ResourceViewList viewList, int priority)
        {
            viewList.flyUpPriority = priority;
            foreach (var ele in viewList.resourceViews)
            {
                if (ele?.lootFlyUpReceiver != null)
                {
                    ele.lootFlyUpReceiver.priority = priority;
                }
            }
        }

        public static void RefreshResource(BaseGame game, BaseGameView gameView, ResourceViewList viewList, SpecType specType)
        {
            foreach (var ele in viewList.resourceViews)
            {
                // A null entry gives a null spec type, which never equals a value, so null entries
                // are skipped.
                if (ele?.specType == specType)
                {
                    ele.Initialize(game, gameView);
                }
            }
        }

        public static ResourceView AddResourceView(BaseGame game, BaseGameView gameView, ResourceViewList viewList, SpecType specType, float widthFactor)
        {
            // A view already showing this type is returned as it is, with only its width updated.
            // Each type therefore gets at most one view added through this method.
            ResourceView ret = null;
            foreach (var ele in viewList.resourceViews)
            {
                if (ele?.specType == specType)
                {
                    global::SkyDebug.Log($"[ResourceViewListController].AddResourceView: Already has resource {specType}", viewList);
                    ret = ele;
                    break;
                }
            }
            if (ret == null)
            {
                // With no pool, or no object from it, ret stays null and null is returned.
                ret = viewList.resourceViewPool?.Get<ResourceView>();
                if (ret != null)
                {
                    // The spec type is set before Initialize so that the view loads the count for
                    // the new type.
                    ret.specType = specType;
                    ret.Initialize(game, gameView);
                    if (ret.lootFlyUpReceiver != null)
                    {
                        ret.lootFlyUpReceiver.priority = viewList.flyUpPriority;
                    }
                    viewList.resourceViews.Add(ret);
                }
            }

            var layoutElement = ret?.GetComponent<LayoutElement>();
            if (layoutElement != null)
            {
                // flexibleWidth sets the view's share of spare space in the layout. For example, 2
                // beside siblings at 1 takes twice their extra width.
                layoutElement.flexibleWidth = widthFactor;
            }

            return ret;
        }

        public static void RemoveResourceView(BaseGame game, BaseGameView gameView, ResourceViewList viewList, SpecType specType)
        {
            // Walks backwards and stops at the first match, so only the last view of that type is
            // removed.
            for (int i = viewList.resourceViews.Count - 1; i >= 0; i--)
            {
                if (viewList.resourceViews[i]?.specType == specType)
                {
                    var ele = viewList.resourceViews[i];

                    ele.gameObject.SetActive(false);
                    ele.Unload();
                    viewList.resourceViews.RemoveAt(i);

                    break;
                }
            }
        }

        public static void OnUnload(ResourceViewList viewList)
        {
            // Pooled views are released first, then every listed view is unloaded.
            viewList.resourceViewPool?.ReleaseAll();
            foreach (var ele in viewList.resourceViews)
            {
                ele?.Unload();
            }
        }
    }
}
