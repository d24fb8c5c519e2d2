using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The bonuses a staff gives, one line each.
    /// </summary>
    public class StaffBuffsView : MonoBehaviour
    {
        public UIObjectPool buffViewPool;

        public CoreGame Game { get; private set; }

        public void Initialize(CoreGame game, string staffTemplateId)
        {
            Game = game;
            StaffBuffsViewController.OnInitialize(game, this, staffTemplateId);
        }
    }
}
