using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// SUMMARY
    /// </summary>
    public class StaffUnitInfoXp : MonoBehaviour
    {
        public CoreGame Game { get; private set; }

        public void OnInitialize(CoreGame game, string unitTemplateId)
        {
            Game = game;
            StaffUnitInfoXpController.OnInitialize(game, this, unitTemplateId);
        }
    }
}
