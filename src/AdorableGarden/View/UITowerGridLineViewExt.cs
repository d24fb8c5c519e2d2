/*
 * Builds one row of tower boxes and animates it while it is the active row. Initialize rebuilds
 * the boxes from the pool only when the requested count differs, giving each box the coordinate
 * (index, LineId). PlayHighlight starts two coroutines on the line. One loops a highlight across
 * the boxes; the other waits until the row stops being current or its first box gets data, then
 * stops the loop and plays the explode animation on every box.
 */
using System.Collections;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UITowerGridLineViewExt
    {
        public static void Initialize(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridLineView lineView, EventsData.EventMediator mediator, int boxesAmount)
        {
            // Get Boxes;
            if (lineView.Boxes.Count != boxesAmount)
            {
                // Releasing every box before clearing the list returns them to the pool; when the
                // count already matches, the existing boxes are kept and not re-initialized.
                lineView.BoxesPool.ReleaseAll();
                lineView.Boxes.Clear();

                for (int i = 0; i < boxesAmount; i++)
                {
                    UITowerGridBoxView boxView = lineView.BoxesPool.Get<UITowerGridBoxView>();

                    lineView.Boxes.Add(boxView);

                    lineView.Boxes[i].Initialize(game, gameView, towerView, mediator, new Vector2Int(i, lineView.LineId), lineView.IsFancy, false);
                }
            }

            lineView.DimLayer.SetActive(false);
            lineView.DimOverlayLoot.gameObject.SetActive(false);
        }

        public static void Refresh(BaseGame game, BaseGameView gameView, UITowerGameView towerView, UITowerGridLineView lineView, int boxesAmount)
        {
            Initialize(game, gameView, towerView, lineView, lineView.Mediator, boxesAmount);
        }

        public static void PlayHighlight(UITowerGameView towerView, UITowerGridLineView lineView)
        {
            // BoxesHighlight doubles as a running flag, so a second call while highlighting is
            // ignored.
            if (lineView.BoxesHighlight != null)
            {
                return;
            }

            lineView.BoxesHighlight = lineView.StartCoroutine(HighlightBoxes(towerView, lineView));
            lineView.StartCoroutine(CheckHighlightFinish(towerView, lineView));
        }

        static IEnumerator CheckHighlightFinish(UITowerGameView towerView, UITowerGridLineView lineView)
        {
            while (lineView.LineId == towerView.CurrentLine && lineView.Boxes[0].Data == null)
            {
                yield return new WaitForEndOfFrame();
            }

            lineView.StopCoroutine(lineView.BoxesHighlight);

            lineView.BoxesHighlight = null;

            for (int i = 0; i < lineView.Boxes.Count; i++)
            {
                lineView.Boxes[i]?.MyWorldView?.PlayAnimation(UITowerGridBoxWorldView.AnimationClips.EXPLODE);
            }
        }

        static IEnumerator HighlightBoxes(UITowerGameView towerView, UITowerGridLineView lineView)
        {
            int i = 0;

            while (true)
            {
                lineView.Boxes[i]?.MyWorldView?.PlayHighlight("DoHighlight");
                // Boxes light up 0.15 s apart; after the last one the sweep waits 1.5 s plus the
                // usual 0.15 s, then restarts at index 0.
                if(++i >= lineView.Boxes.Count)
                {
                    i = 0;
                    yield return new WaitForSeconds(1.5f);
                }

                yield return new WaitForSeconds(.15f);
            }
        }
    }
}
