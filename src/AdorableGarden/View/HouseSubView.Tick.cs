using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Joins HouseSubViewExt's quarter-second update to the frame loop: the current category's
    /// screen refreshes four times a second.
    /// </summary>
    public partial class HouseSubView
    {
        float fourFPSTimer;

        void Update()
        {
            if (game == null)
                return;
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                fourFPSTimer = 0.25f;
                OnUpdateFourFPS();
            }
        }
    }
}
