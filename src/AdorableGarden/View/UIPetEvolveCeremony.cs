using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIPetEvolveCeremonyExt holds its logic.
    /// </summary>
    public class UIPetEvolveCeremony : UIOverlay
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnCloseButtonClick() => UIPetEvolveCeremonyExt.OnCloseButtonClick(game, gameView, this);
        public void Initialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            UIPetEvolveCeremonyExt.Initialize(game, gameView, this);
        }

        public void OnUnload() => UIPetEvolveCeremonyExt.OnUnload(game, gameView, this);
        public void OnOptionButtonClick(int optionIndex) => UIPetEvolveCeremonyExt.OnOptionButtonClick(game, gameView, this, optionIndex);
        public void OnSelectButtonClick() => UIPetEvolveCeremonyExt.OnSelectButtonClick(game, gameView, this);
        public void OnSkipHatButtonClick() => UIPetEvolveCeremonyExt.OnSkipHatButtonClick(game, gameView, this);
        public void OnRerollButtonClick() => UIPetEvolveCeremonyExt.OnRerollButtonClick(game, gameView, this);
        public void OnModelEventPetChoiceChanged(ModelEventPetChoiceChangedData eventData) => UIPetEvolveCeremonyExt.OnModelEventPetChoiceChanged(game, gameView, this, eventData);
        public void OnModelEventPetLootChoiceRerolled(ModelEventPetLootChoiceRerolledData eventData) => UIPetEvolveCeremonyExt.OnModelEventPetLootChoiceRerolled(game, gameView, this, eventData);
        public void OnAnimEvent(string eventName) => UIPetEvolveCeremonyExt.OnAnimEvent(game, gameView, this, eventName);
    }
}
