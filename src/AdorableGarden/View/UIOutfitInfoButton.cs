namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Opens the info view of the outfit it shows.
    /// </summary>
    public class UIOutfitInfoButton : UIOutfitInfoPart
    {
        public bool showTemplateInfoOnly;

        public override void OnInitialize() => UIOutfitInfoButtonExt.OnInitialize(game, gameView, this);
        public void OnButtonClick() => UIOutfitInfoButtonExt.OnButtonClick(game, gameView, this);
    }
}
