using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The info panel of a staff skin: its parts (icon, level, go-to button) are children found with Find and set
    /// up for the skin.
    /// </summary>
    public partial class SkinInfo : MonoBehaviour
    {
        public string SkinId { get; private set; }

        public void Initialize(CoreGame game, CoreGameView gameView, string skinId)
        {
            SkinId = skinId;
            Find<SkinInfoIcon>()?.Initialize(game, skinId);
            Find<SkinInfoLevel>()?.Initialize(game, gameView, skinId);
            Find<SkinInfoGoToButton>()?.Initialize(game, skinId);
        }

        public T Find<T>() where T : Component
        {
            return GetComponentInChildren<T>(true);
        }
    }
}
