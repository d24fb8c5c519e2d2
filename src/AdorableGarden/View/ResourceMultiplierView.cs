using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using TMPro;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Beside a resource's count: the idle speedup multiplier of that resource, shown in panel
    /// when above 1.
    /// </summary>
    public class ResourceMultiplierView : MonoBehaviour
    {
        public SpecType specType;
        public GameObject panel;
        public TMP_Text multiplierText;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ResourceMultiplierViewExt.Initialize(game, gameView, this);
        }

        public void OnModelEventIdleStatChanged(ModelEventIdleStatChangedData eventData) => ResourceMultiplierViewExt.OnModelEventIdleStatChanged(game, gameView, this, eventData);
    }
}
