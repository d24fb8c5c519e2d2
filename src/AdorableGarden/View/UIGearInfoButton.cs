using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Opens the info view of the gear its UIGearInfo shows.
    /// </summary>
    public class UIGearInfoButton : UIGearInfoPart
    {
        public bool showTemplateInfoOnly;

        public override void OnInitialize() => UIGearInfoButtonExt.OnInitialize(game as GardenGame, gameView as GardenGameView, this);
        public void OnButtonClick() => UIGearInfoButtonExt.OnButtonClick(game as GardenGame, gameView as GardenGameView, this);
    }
}
