/*
 * Shows one offered choice. Initialize stores the context, the choice and its index on the
 * component, then lets LootChoiceViewExt build the rewards and buttons. Button clicks come back
 * through the public handlers and are forwarded to the extension, which reports the pick to
 * whoever set onSelected.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// One offered choice: its rewards and its free or paid take buttons; a take reports
    /// (ChoiceIndex, cost index) through onSelected.
    /// </summary>
    public partial class LootChoiceView : MonoBehaviour
    {
        public UIAnchor anchorIcon;
        public UIObjectPool rewardsPool;
        public UIObjectPool costButtonPool;
        public GameObject freeButtonPanel;
        /// <summary>
        /// Public state that both this class and the extension read. It is set in Initialize before
        /// the extension runs.
        /// </summary>
        public LootChoice LootChoice;
        public int ChoiceIndex;
        /// <summary>
        /// The paid take buttons currently shown, filled by the extension from costButtonPool.
        /// </summary>
        public List<UICostButton> CostButtons;
        /// <summary>
        /// Assigned by the owner. The first argument is ChoiceIndex and the second is the chosen
        /// cost index.
        /// </summary>
        public Action<int, int> onSelected;
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, LootChoice choice, int choiceIndex)
        {
            this.game = game;
            this.gameView = gameView;
            LootChoice = choice;
            ChoiceIndex = choiceIndex;
            // Runs after the fields are set, so the extension can use either the arguments or the
            // stored fields.
            LootChoiceViewExt.Initialize(game, gameView, this, choice, choiceIndex);
        }

        public void Unload() => LootChoiceViewExt.Unload(game, gameView, this);
        /// <summary>
        /// Gets no game or game view, unlike the cost click, so it works from this view's own state
        /// alone.
        /// </summary>
        public void OnFreeButtonClick() => LootChoiceViewExt.OnFreeButtonClick(this);
        public void OnCostButtonClick(UICostButton button) => LootChoiceViewExt.OnCostButtonClick(game, gameView, this, button);
    }
}
