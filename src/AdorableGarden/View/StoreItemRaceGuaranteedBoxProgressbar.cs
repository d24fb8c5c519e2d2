using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using System.Collections;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreItemRaceGuaranteedBoxProgressbarExt holds its logic.
    /// </summary>
    public class StoreItemRaceGuaranteedBoxProgressbar : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreItemRaceGuaranteedBoxProgressbarExt.Initialize(game, gameView, this);
        }

        public void OnDestroy() => StoreItemRaceGuaranteedBoxProgressbarExt.OnDestroy(game, gameView, this);
        public void OnClaimButtonClick() => StoreItemRaceGuaranteedBoxProgressbarExt.OnClaimButtonClick(game, gameView, this);
        public void OnModelEventFeaturedLootBoxOpenedGuaranteedProgress(ModelEventFeaturedLootBoxOpenedGuaranteedProgressData data) => StoreItemRaceGuaranteedBoxProgressbarExt.OnModelEventFeaturedLootBoxOpenedGuaranteedProgress(game, gameView, this, data);
        public void UpdateKeysCount() => StoreItemRaceGuaranteedBoxProgressbarExt.UpdateKeysCount(game, gameView, this);
    }
}
