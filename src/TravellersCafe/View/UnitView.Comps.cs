using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class UnitView
    {
        float fourFPSDelta;

        /// <summary>
        /// Ticks the view's comps (their timers and icons) four times a second.
        /// </summary>
        void Update()
        {
            fourFPSDelta += Time.deltaTime;
            if (fourFPSDelta < 0.25f)
            {
                return;
            }
            CoreGameView gameView = GetComponentInParent<CoreGameView>();
            foreach (UnitViewComp comp in comps.ToArray())
            {
                UnitViewCompManager.OnUpdateFourFPS(gameView.game, gameView, this, comp, fourFPSDelta);
            }
            fourFPSDelta = 0f;
        }

        /// <summary>
        /// Unloads the view's comps (their icons) before the view goes.
        /// </summary>
        public void UnloadComps(CoreGameView gameView)
        {
            foreach (UnitViewComp comp in comps)
            {
                UnitViewCompManager.OnUnload(gameView.game, gameView, this, comp);
            }
        }
    }
}
