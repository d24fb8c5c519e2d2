namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Asks whether to play the star alpaca's game, with its rules shown.
    /// </summary>
    public class SpecialGuestStarAlpacaConfirmDialog : SpecialGuestConfirmDialog
    {
        public SpecialGuestStarAlpacaHowToPlayView howToPlayView;
    }
}
