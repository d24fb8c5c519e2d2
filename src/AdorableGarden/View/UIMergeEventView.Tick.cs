using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Joins the merge event screen's quarter-second update to the frame loop once the screen is set up.
    /// </summary>
    public partial class UIMergeEventView
    {
        float fourFPSTimer;

        void Update()
        {
            if (!IsInitialized)
                return;
            fourFPSTimer -= Time.deltaTime;
            if (fourFPSTimer <= 0f)
            {
                fourFPSTimer = 0.25f;
                OnUpdateFourFPS();
            }
        }
    }

    /// <summary>
    /// The board's first update after it is initialized lays out its item views.
    /// </summary>
    public partial class UIMergeBoardView
    {
        bool isFirstUpdateDone;

        void Update()
        {
            if (game == null || isFirstUpdateDone)
                return;
            isFirstUpdateDone = true;
            OnFirstUpdate();
        }
    }

    /// <summary>
    /// Once initialized, the energy counter's timer refreshes four times a second.
    /// </summary>
    public partial class ResourceViewMergeEnergy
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

    /// <summary>
    /// Once bound to its event, the HUD button's timer and alerts refresh four times a second.
    /// </summary>
    public partial class MergeHudButton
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
