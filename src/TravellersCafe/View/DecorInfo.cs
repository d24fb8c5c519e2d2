using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The info panel of a decor (name, icon, unlock requirements... as child parts found with Find).
    /// </summary>
    public partial class DecorInfo : MonoBehaviour, IChestHandler
    {
        public string DecorTemplateId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string decorTemplateId)
        {
            DecorTemplateId = decorTemplateId;
        }

        public void SetChest(CoreGame game, CoreGameView gameView, LootData.Chest chest, Dictionary<string, object> options) =>
            Initialize(game, gameView, chest?.dropType);

        /// <summary>
        /// The part of the panel of the given kind, or null when the panel has none.
        /// </summary>
        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
