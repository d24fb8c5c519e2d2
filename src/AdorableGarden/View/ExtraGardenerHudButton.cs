/*
 * Gives the game a HUD button for a gardener crate on a floor. It remembers which crate by its
 * floor id and instance id. Item drop and removal events go to ExtraGardenerHudButtonExt, which
 * can use them to set or clear that crate. A click is forwarded there as well.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// HUD button shown while a gardener crate waits on a floor; it takes the player to the crate.
    /// </summary>
    public class ExtraGardenerHudButton : MonoBehaviour
    {
        public UIButton button;
        /// <summary>
        /// The floor id and the instance id together identify one crate; they are public so the Ext
        /// code can change them as items drop or are removed.
        /// </summary>
        public string CrateFloorId;
        public long CrateInstanceId;
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            ExtraGardenerHudButtonExt.OnInitialize(game, gameView, this);
        }

        public void OnButtonClick() => ExtraGardenerHudButtonExt.OnButtonClick(game, gameView, this);
        public void OnModelEventItemDropped(ModelEventItemDroppedData eventData) => ExtraGardenerHudButtonExt.OnModelEventItemDropped(game, gameView, this, eventData);
        public void OnModelEventItemRemoved(ModelEventItemRemovedData eventData) => ExtraGardenerHudButtonExt.OnModelEventItemRemoved(game, gameView, this, eventData);
    }
}
