using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The info panel of a fairy: its parts (level, rarity) are children found with Find and set up for the fairy.
    /// </summary>
    public class FairyUnitInfo : MonoBehaviour
    {
        public string FairyId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string fairyId)
        {
            FairyId = fairyId;
            Find<FairyUnitInfoLevel>()?.Initialize(game, fairyId);
            Find<FairyUnitInfoRarity>()?.Initialize(game, fairyId);
        }

        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
