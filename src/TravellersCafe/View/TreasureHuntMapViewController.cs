/*
 * Builds, refreshes and tears down the treasure hunt map inside the overlay. Initialize loads the
 * background prefab for the map's template. It then fills a pool of dig counter pips and creates
 * one view per dig spot and per decoration, storing them in lists on the map view. GetDigSpotView
 * searches those lists when a dig plays out. UpdateDigStatuses animates the pips after a dig.
 * Unload destroys what Initialize created and must run before Initialize builds the map again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.Loot;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntMapViewController
    {
        public static void Initialize(GameLogicContext context, TreasureHuntOverlay overlay, TreasureHuntMapView mapView, TreasureHuntMap map)
        {
            mapView.overlay = overlay;
            var mapData = TreasureHuntMapData.GetMapDataById(map.templateId);
            mapView.anchorBackground.SetPrefab(mapData.prefab);
            // The dig spot and decoration views are placed relative to this background view, so it
            // must be assigned before they are created below.
            mapView.backgroundView = mapView.anchorBackground.AddOrGetChild<TreasureHuntBackgroundView>();
            InitializeDigStatuses(mapView, map);
            // A null spot or decoration collection leaves the matching view list as it is; after
            // Unload, that list is null.
            if (map.digSpots != null)
            {
                if (mapView.digSpotViews == null)
                    mapView.digSpotViews = new List<TreasureHuntDigSpotView>();
                else
                    mapView.digSpotViews.Clear();
                foreach (var digSpot in map.digSpots)
                {
                    var digSpotView = CreateDigSpotView(context, mapView, digSpot);
                    mapView.digSpotViews.Add(digSpotView);
                }
            }
            if (map.decors != null)
            {
                if (mapView.decorViews == null)
                    mapView.decorViews = new List<TreasureHuntDecorView>();
                else
                    mapView.decorViews.Clear();
                foreach (var decor in map.decors)
                {
                    var decorView = CreateDecorView(context, mapView, decor);
                    mapView.decorViews.Add(decorView);
                }
            }
        }

        /// <summary>
        /// Releases every pooled pip, then takes one pip per allowed dig. The first pips, up to the
        /// dug count, are marked dug; for example, with 5 allowed and 2 dug, pips 0 and 1 show dug
        /// and pips 2 to 4 do not.
        /// </summary>
        public static void InitializeDigStatuses(TreasureHuntMapView mapView, TreasureHuntMap map)
        {
            var digStatusViewPool = mapView.digStatusViewPool;
            digStatusViewPool.ReleaseAll();
            var digCount = map.GetDugCount();
            var maxDigCountPerMap = TreasureHuntSettings.GetSettings().maxDigCountPerMap;
            for (var i = 0; i < maxDigCountPerMap; i++)
            {
                var digStatusView = digStatusViewPool.Get<TreasureHuntDigStatusView>();
                var isDug = i < digCount;
                TreasureHuntDigStatusViewController.Initialize(mapView, digStatusView, isDug);
            }
        }

        public static void Unload(TreasureHuntMapView mapView)
        {
            // The views are destroyed outright and the lists are set to null, so a later
            // Initialize creates new lists.
            mapView.anchorBackground?.Unload();
            mapView.overlay = null;
            mapView.backgroundView = null;
            if (mapView.digSpotViews != null)
            {
                foreach (var digSpotView in mapView.digSpotViews)
                {
                    // The null check skips entries whose objects Unity has already destroyed.
                    if (digSpotView != null) GameObject.Destroy(digSpotView.gameObject);
                }
                mapView.digSpotViews = null;
            }
            if (mapView.decorViews != null)
            {
                foreach (var decorView in mapView.decorViews)
                {
                    if (decorView != null) GameObject.Destroy(decorView.gameObject);
                }
                mapView.decorViews = null;
            }
        }

        public static TreasureHuntDigSpotView CreateDigSpotView(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDigSpot digSpot)
        {
            var settings = TreasureHuntSettings.GetSettings();
            var digSpotView = settings.digSpotPrefab.Instantiate<TreasureHuntDigSpotView>();
            TreasureHuntDigSpotViewController.Initialize(context, mapView, digSpotView, digSpot);
            return digSpotView;
        }

        public static TreasureHuntDecorView CreateDecorView(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDecor decor)
        {
            // Each decoration uses the prefab from its own template, while every dig spot uses the
            // same prefab from the global settings.
            var settings = TreasureHuntDecorData.GetDecorDataById(decor.templateId);
            var decorView = settings.prefab.Instantiate<TreasureHuntDecorView>();
            TreasureHuntDecorViewController.Initialize(context, mapView, decorView, decor);
            return decorView;
        }

        /// <summary>
        /// This is a linear search by instance id. It returns null when the lists are not built or
        /// no view matches.
        /// </summary>
        public static TreasureHuntDigSpotView GetDigSpotView(TreasureHuntMapView mapView, int digSpotInstanceId)
        {
            if (mapView.digSpotViews != null)
            {
                foreach (var digSpotView in mapView.digSpotViews)
                {
                    if (digSpotView.digSpot.instanceId == digSpotInstanceId) return digSpotView;
                }
            }
            return null;
        }

        public static void OnDigTreasureHuntMap(GameLogicContext context, TreasureHuntMapView mapView, TreasureHuntDigSpotView digSpotView)
        {
            TreasureHuntOverlayController.OnDigTreasureHuntMap(context, mapView.overlay, digSpotView);
        }

        /// <summary>
        /// This coroutine walks the active pips in pool order and changes only the pips whose
        /// animator state differs from the model. It waits 0.2 s after each change, except at the
        /// last pip. For example, if the dug count goes from 2 to 4, pips 2 and 3 switch in turn,
        /// 0.2 s apart.
        /// </summary>
        public static IEnumerator UpdateDigStatuses(TreasureHuntMapView mapView, TreasureHuntMap map)
        {
            var digStatusViewPool = mapView.digStatusViewPool;
            var dugCount = map.GetDugCount();
            var totalCount = digStatusViewPool.inUseCount;
            for (var i = 0; i < totalCount; i++)
            {
                var digStatusView = digStatusViewPool.GetActiveObject<TreasureHuntDigStatusView>(i);
                var isDug = i < dugCount;
                if (TreasureHuntDigStatusViewController.GetIsDug(digStatusView) != isDug)
                {
                    TreasureHuntDigStatusViewController.Initialize(mapView, digStatusView, isDug);
                    if (i < totalCount - 1) yield return new WaitForSeconds(0.2f);
                }
            }
        }
    }
}
