/*
 * Keeps a list of resource views, one per spec type, taking new views from an optional pool.
 * AddResourceView returns the existing view for a spec type instead of adding a second one.
 * Otherwise it takes a pooled view, points its resource and loot receiver at the type, initialises
 * it and appends it. In either case it applies the width factor. RemoveResourceView hides, unloads
 * and drops the last view that matches. OnUnload releases the pool and unloads the views that
 * remain. Null entries are skipped throughout.
 */
using Miraren.TravellersCafe.Core;
using UnityEngine;
using UnityEngine.UI;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.View {

public static class UIResourceViewListController
{
    public static void OnInitialize(CoreGame game, CoreGameView gameView, UIResourceViewList viewList) {
        foreach (UIResourceView resourceView in viewList.resourceViews) {
            resourceView?.Initialize(game, gameView);
        }
    }

    public static void RefreshResource(CoreGame game, CoreGameView gameView, UIResourceViewList viewList, SpecType specType) {
        foreach (UIResourceView resourceView in viewList.resourceViews) {
            // Refreshing a view means running Initialize again on each view of that spec type.
            if (resourceView != null && resourceView.GetSpecType() == specType) {
                resourceView.Initialize(game, gameView);
            }
        }
    }

    public static UIResourceView AddResourceView(
        CoreGame game, CoreGameView gameView, UIResourceViewList viewList,
        SpecType specType, float widthFactor)
    {
        // Check duplicated.
        UIResourceView newResourceView = null;
        // The first view with a matching spec type is reused, and its width is still updated
        // below.
        foreach (UIResourceView resourceView in viewList.resourceViews) {
            if (resourceView != null && resourceView.GetSpecType() == specType) {
                SkyDebug.Log($"[UIResourceViewListController].AddResourceView: Already has resource {specType}", viewList);
                newResourceView = resourceView;
                break;
            }
        }

        // Get from pool and set properties.
        if (newResourceView == null) {
            // With no pool this is null, and the method then returns null without adding anything.
            newResourceView = viewList.resourceViewPool?.Get<UIResourceView>();
            if (newResourceView != null) {
                if (newResourceView.uiResource != null) {
                    // The spec types are set before Initialize, which reads them to choose the
                    // count source.
                    newResourceView.uiResource.specType = specType;
                }
                if (newResourceView.lootGainReceiver != null) {
                    newResourceView.lootGainReceiver.specType = specType;
                }

                newResourceView.Initialize(game, gameView);
                viewList.resourceViews.Add(newResourceView);
            }
        }

        // Setup width.
        LayoutElement layoutElement = newResourceView?.GetComponent<LayoutElement>();
        if (layoutElement != null) {
            // flexibleWidth shares out the spare space in the layout: a view with factor 2 gets
            // twice the extra width of a view with factor 1.
            layoutElement.flexibleWidth = widthFactor;
        }

        return newResourceView;
    }

    public static void RemoveResourceView(CoreGame game, CoreGameView gameView, UIResourceViewList viewList, SpecType specType) {
        // The loop walks backwards and stops at the first hit, so only the last matching view is
        // removed.
        for (int i = viewList.resourceViews.Count - 1; i >= 0; --i) {
            if (viewList.resourceViews[i]?.GetSpecType() == specType) {
                UIResourceView resourceView = viewList.resourceViews[i];
                resourceView.gameObject.SetActive(false);
                resourceView.Unload();
                viewList.resourceViews.RemoveAt(i);
                break;
            }
        }
    }

    public static void OnUnload(UIResourceViewList viewList) {
        // The pool is released first and the views unloaded after; the list itself is not cleared.
        viewList.resourceViewPool?.ReleaseAll();
        foreach (UIResourceView resourceView in viewList.resourceViews) {
            resourceView?.Unload();
        }
    }
}

}
