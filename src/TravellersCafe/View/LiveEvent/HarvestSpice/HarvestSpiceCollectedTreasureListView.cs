/*
 * Treasure list for the dig map. Initialize stores the game and view and gives the found and
 * hidden treasure lists to the controller. RegisterTreasure returns the list entry for one
 * treasure. That entry then goes to RevealTreasure, which also takes the map's treasure view, or
 * to RevealTreasureInstant, which takes the model treasure. Awake runs when the object loads,
 * before any Initialize.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View.LiveEvent.HarvestSpice
{
    /// <summary>
    /// The list of the map's treasures, found ones revealed with their value.
    /// </summary>
    public class HarvestSpiceCollectedTreasureListView : MonoBehaviour
    {
        public UIObjectPool collectedTreasureViewPool;
        public GameObjectPool revealVfxPool;

        /// <summary>
        /// State kept on the view for the controller between calls; this class itself never reads
        /// these two.
        /// </summary>
        public int LastRevealedIndex { get; set; }
        public List<HarvestSpiceCollectedTreasureView> CollectedTreasureViews { get; set; }

        CoreGame game;
        CoreGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: the entries' pool and the reveal vfx pool are made here.
        /// </summary>
        void Awake() => BlankPrefabParts.Add(this);

        public void Initialize(CoreGame game, CoreGameView gameView, List<HarvestSpiceTreasure> foundTreasures, List<HarvestSpiceTreasure> hiddenTreasures)
        {
            this.game = game;
            this.gameView = gameView;
            HarvestSpiceCollectedTreasureListViewController.Initialize(game, gameView, this, foundTreasures, hiddenTreasures);
        }

        /// <summary>
        /// Only this view and the treasure are passed, so registering does not use the stored game
        /// or view.
        /// </summary>
        public HarvestSpiceCollectedTreasureView RegisterTreasure(HarvestSpiceTreasure treasure) => HarvestSpiceCollectedTreasureListViewController.RegisterTreasure(this, treasure);
        public void RevealTreasure(HarvestSpiceTreasureView treasureView, HarvestSpiceCollectedTreasureView collectedView) => HarvestSpiceCollectedTreasureListViewController.RevealTreasure(game, gameView, this, treasureView, collectedView);
        /// <summary>
        /// The instant version takes the model treasure instead of the map's treasure view.
        /// </summary>
        public void RevealTreasureInstant(HarvestSpiceCollectedTreasureView collectedView, HarvestSpiceTreasure treasure) => HarvestSpiceCollectedTreasureListViewController.RevealTreasureInstant(game, gameView, this, collectedView, treasure);
    }
}
