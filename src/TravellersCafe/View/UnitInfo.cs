using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The info panel of a unit (a staff member, guest or fairy), by its template id.
    /// </summary>
    public partial class UnitInfo : MonoBehaviour, IChestHandler
    {
        public string UnitTemplateId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string unitTemplateId)
        {
            UnitTemplateId = unitTemplateId;
        }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options) =>
            Initialize(game, gameView, chest?.dropType);
    }
}
