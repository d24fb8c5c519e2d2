/*
 * Fills one line of a delayed-loading scroller. Placeholders show first; then, after the line's
 * delay, each slot gets a pooled cell that fades in while its placeholder hides. The coroutine
 * keeps IsInitializing set until every slot is handled, then reports the line's index as done to
 * DelayScrollerUtil. OnUnload reports it too, so a line recycled mid-load does not leave its index
 * pending.
 */
using System.Collections;
using EnhancedUI.EnhancedScroller;
using Miraren.UI.MetaUI;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
  public static class DelayLineCellViewUtil
  {
    public static void Initialize(DelayScroller delayScroller, DelayLineCellView lineView, int dataIndex, UIObjectPool cellViewPool)
    {
      lineView.Scroller = delayScroller;
      lineView.DataIndex = dataIndex;
      // The line view is reused, so a load still running for its previous index is stopped first.
      lineView.StopAllCoroutines();
      lineView.StartCoroutine(HandleInitialize(delayScroller, lineView, dataIndex, cellViewPool));
    }

    static IEnumerator HandleInitialize(DelayScroller delayScroller, DelayLineCellView lineView, int dataIndex, UIObjectPool cellViewPool)
    {
      // Set before the first yield because StartCoroutine runs the body up to its first yield at
      // once, so GetCellView sees this flag whenever a wait is pending.
      lineView.IsInitializing = true;
      
      // Get delay values
      float initialDelay = 0;
      float eachCellDelay = 0;
      float alphaFadeTime = 0;
      if (delayScroller.IsDelayLoad)
      {
        // Later lines wait longer. For example, initialDelay 0.2, eachLineDelay 0.1 and dataIndex
        // 3 give 0.5 seconds.
        initialDelay = delayScroller.initialDelay + (delayScroller.eachLineDelay * dataIndex);
        eachCellDelay = delayScroller.eachCellDelay;
        alphaFadeTime = delayScroller.alphaFadeTime;
      }

      // Prepare placeholders and canvas groups
      var viewCount = lineView.GetViewCount();
      var totalDataCount = delayScroller.GetTotalDataCount();
      int startIndex = dataIndex * viewCount;

      for (int i = 0; i < viewCount; i++)
      {
        if (startIndex + i < totalDataCount)
        {
          // Within data range - show placeholders and hide content
          if (i < lineView.placeholders.Length)
          {
            lineView.placeholders[i].SetActive(true);
          }
          if (i < lineView.canvasGroups.Length)
          {
            lineView.canvasGroups[i].alpha = 0;
          }
        }
        else
        {
          // Outside data range - hide placeholders
          if (i < lineView.placeholders.Length)
          {
            lineView.placeholders[i].SetActive(false);
          }
          if (i < lineView.canvasGroups.Length)
          {
            lineView.canvasGroups[i].alpha = 0;
          }
        }
      }

      // Wait for initial delay (this is the main delay)
      if (initialDelay > 0)
      {
        yield return new WaitForSecondsRealtime(initialDelay);
      }

      // Initialize each cell progressively with its own delay
      for (int i = 0; i < viewCount; i++)
      {
        if (lineView.anchorCellViews[i] != null)
        {
          var dataIdx = startIndex + i;
          if (dataIdx < totalDataCount)
          {
            // Handle custom cell view pool if exists, otherwise default cell view pool is used
            if (!lineView.anchorCellViews[i].IsCanAutoAddChild())
            {
              // Anchors that cannot add children on their own get the pool passed in, or the
              // scroller's default pool when that is null.
              lineView.anchorCellViews[i].SetObjectPool(cellViewPool ?? delayScroller.cellViewPool);
            }

            var cellInstance = lineView.anchorCellViews[i].AddChild();
            delayScroller.InitializeCellView(lineView, cellInstance.gameObject, dataIdx);

            // Start fade in and placeholder disable coroutine immediately for this cell (parallel)
            if (i < lineView.placeholders.Length && i < lineView.canvasGroups.Length)
            {
              lineView.StartCoroutine(FadeInAndDisablePlaceholder(lineView.canvasGroups[i], lineView.placeholders[i], alphaFadeTime));
            }

            // Add delay between cells if specified (progressive delay)
            if (eachCellDelay > 0)
            {
              yield return new WaitForSecondsRealtime(eachCellDelay);
            }
          }
          else
          {
            // Slots past the end of the data drop any cell left from earlier content.
            lineView.anchorCellViews[i].Unload();
          }
        }
      }

      lineView.IsInitializing = false;
      DelayScrollerUtil.OnCellViewInitializeDone(delayScroller, dataIndex);
    }

    static IEnumerator FadeInAndDisablePlaceholder(CanvasGroup canvasGroup, GameObject placeholder, float duration)
    {
      // Fade in
      var startTime = Time.realtimeSinceStartup;
      var deltaTime = 0f;
      // A zero or negative duration skips the loop and sets full alpha at once. Otherwise alpha
      // follows elapsed time over duration, so 0.15 s into a 0.3 s fade gives 0.5.
      while (deltaTime < duration)
      {
        var t = deltaTime / duration;
        canvasGroup.alpha = t;
        yield return null;
        deltaTime = Time.realtimeSinceStartup - startTime;
      }
      canvasGroup.alpha = 1;
      
      // Disable placeholder after fade in
      placeholder.SetActive(false);
    }

    public static void OnUnload(DelayLineCellView lineView)
    {
      DelayScrollerUtil.OnCellViewInitializeDone(lineView.Scroller, lineView.DataIndex);

      foreach (var child in lineView.anchorCellViews)
      {
        child?.Unload();
      }
      lineView.StopAllCoroutines();
      lineView.IsInitializing = false;
      lineView.DataIndex = -1;
      lineView.Scroller = null;
    }
  }
}
