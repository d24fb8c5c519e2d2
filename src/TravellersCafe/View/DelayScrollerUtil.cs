/*
 * Drives the reload of a DelayScroller. OnInitialize turns on delayed loading for two frames while
 * the inner scroller reloads. GetCellView hands out line views and records which indices are still
 * loading, and WaitForInitializeDone waits until none remain. OnUnload clears the delay flag, the
 * pending set and both pools.
 */
using System.Collections;
using System.Collections.Generic;
using EnhancedUI.EnhancedScroller;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
  public static class DelayScrollerUtil
  {
    public static void OnInitialize(DelayScroller scroller, bool isResetPosition, bool isDelayLoad)
    {
      scroller.StartCoroutine(HandleInitialize(scroller, isResetPosition, isDelayLoad));
    }

    public static void OnUnload(DelayScroller scroller)
    {
      scroller.IsDelayLoad = false;
      scroller.InitializingIndices.Clear();
      scroller.scroller?.Unload();
      scroller.cellViewPool?.ReleaseAll();
    }

    static IEnumerator HandleInitialize(DelayScroller scroller, bool isResetPosition, bool isDelayLoad)
    {
      if (isDelayLoad)
      {
        scroller.IsDelayLoad = true;
      }

      // Check if there's an initial position to set
      var initialScrollIndex = scroller.GetInitialScrollToDataIndex();
      
      // Need to handle properly here ... at time of loading the existing scroll may not be fully initialized
      if (scroller.scroller.Delegate == null)
      {
        // So probably first time reload
        scroller.scroller.Delegate = scroller;
        // The first time the delegate is set, a reload is only forced when there is an initial
        // index to jump to.
        if (initialScrollIndex >= 0)
        {
          scroller.scroller.ReloadData();
          scroller.scroller.MakeVisible(initialScrollIndex);
        }
      } 
      else
      {
        scroller.scroller.ReloadData(!isResetPosition);
        if (initialScrollIndex >= 0)
        {
          scroller.scroller.MakeVisible(initialScrollIndex);
        }
      }

      // Wait two frames. Mainly because of linecells need 2 frames to initialize
      yield return null;
      yield return null;

      // Only lines requested during these two frames get staggered delays; lines scrolled into
      // view later load at once.
      scroller.IsDelayLoad = false;
    }

    public static DelayLineCellView GetCellView(DelayScroller delayScroller, int dataIndex)
    {
      var lineView = delayScroller.scroller.GetCellView(delayScroller.lineViewPrefab) as DelayLineCellView;
      DelayLineCellViewUtil.Initialize(delayScroller, lineView, dataIndex, delayScroller.cellViewPool);

      // A line with no delays can finish inside Initialize, having already removed its index, so
      // only lines still loading are recorded.
      if (lineView.IsInitializing)
      {
        delayScroller.InitializingIndices.Add(dataIndex);
      }
      return lineView;
    }

    public static void OnCellViewInitializeDone(DelayScroller delayScroller, int dataIndex)
    {
      delayScroller?.InitializingIndices.Remove(dataIndex);
    }

    public static IEnumerator WaitForInitializeDone(DelayScroller delayScroller)
    {
      // Waits at least one frame before checking the pending set.
      yield return null;
      while (delayScroller.InitializingIndices.Count > 0)
      {
        yield return null;
      }
    }
  }
}
