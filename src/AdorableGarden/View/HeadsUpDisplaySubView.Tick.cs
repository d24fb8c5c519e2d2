using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The HUD buttons' quarter-second updates (their OnUpdateFourFPS), run from the frame loop.
    /// </summary>
    public partial class HeadsUpDisplaySubView
    {
        public readonly List<Action> fourFPSUpdates = new List<Action>();
        float fourFPSTimer;

        void Update()
        {
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                fourFPSTimer = 0.25f;
                foreach (Action update in fourFPSUpdates)
                    update();
            }
        }
    }
}
