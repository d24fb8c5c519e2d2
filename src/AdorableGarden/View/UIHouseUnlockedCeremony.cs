/*
 * Shows the overlay for newly unlocked house types. Initialize keeps the game and its view. It
 * then hands them, this overlay and the unlocked types to UIHouseUnlockedCeremonyExt, which does
 * all the work. WaitForAnimDone hands back that class's enumerator.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseUnlockedCeremony; UIHouseUnlockedCeremonyExt holds its logic.
    /// </summary>
    public partial class UIHouseUnlockedCeremony : UIOverlay
    {
        public UIUnitInfo unitInfo0;
        public UIUnitInfo unitInfo1;
        public Animator anim;
        public UIObjectPool unlockedNamePool;
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// The types are passed on as given; nothing here copies or counts them.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, System.Collections.Generic.IEnumerable<HouseType> unlockedTypes)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseUnlockedCeremonyExt.Initialize(game, gameView, this, unlockedTypes);
        }

        /// <summary>
        /// Meant to be yielded from a coroutine, for example yield return
        /// ceremony.WaitForAnimDone(), so the caller waits until the enumerator finishes.
        /// </summary>
        public IEnumerator WaitForAnimDone() => UIHouseUnlockedCeremonyExt.WaitForAnimDone(this);
    }
}
