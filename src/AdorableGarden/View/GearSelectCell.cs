using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A gear piece in the level-up grid that can be selected as feed; equipped gear is dimmed.
    /// </summary>
    public class GearSelectCell : GearCell
    {
        public GameObject selectedPanel;
        public GameObject dimPanel;
        public bool IsSelected;
        public bool IsInteractable;
        public bool IsEquipped;

        public override void Initialize(GardenGame game, GardenGameView gameView, long gearId)
        {
            base.Initialize(game, gameView, gearId);
            OnInitialize();
        }

        public void OnInitialize() => GearSelectCellExt.OnInitialize(game, gameView, this);
        public void SetIsSelected(bool isSelected) => GearSelectCellExt.SetIsSelected(game, gameView, this, isSelected);
        public void SetIsInteractable(bool isInteractable) => GearSelectCellExt.SetIsInteractable(game, gameView, this, isInteractable);
    }
}
