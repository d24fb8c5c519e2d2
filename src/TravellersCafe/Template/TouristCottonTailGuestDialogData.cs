/*
 * Returns the six-message unlock conversation between two guests, with each guest on a fixed
 * bubble side.
 */
using I2.Loc;
using Miraren.TravellersCafe.View.Tutorial;
using static Miraren.TravellersCafe.View.UnitSpeechBubble;

namespace Miraren.TravellersCafe.Template
{
  /// <summary>
  /// Overrides only the unlock hook of GuestDialogData.
  /// </summary>
  public class TouristCottonTailGuestDialogData : GuestDialogData
  {
    public override DialogSequence GetUnlockDialogSequence()
    {
      // The turns alternate strictly. ScoutBun always speaks on side 1 and CottonTail on side 0,
      // and each message has one localized line. A new sequence is created on each call.
      return DialogSequence.Create(DialogMessage.Create("ScoutBunGuestUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.GuestDialog_TouristCottonTail.A_ScoutBunLitter
      }), DialogMessage.Create("TouristCottonTailGuestUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.GuestDialog_TouristCottonTail.B_CottonTailThoughtful
      }), DialogMessage.Create("ScoutBunGuestUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.GuestDialog_TouristCottonTail.C_ScoutBunHelpElderly
      }), DialogMessage.Create("TouristCottonTailGuestUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.GuestDialog_TouristCottonTail.D_CottonTailHero
      }), DialogMessage.Create("ScoutBunGuestUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.GuestDialog_TouristCottonTail.E_ScoutBunBest
      }), DialogMessage.Create("TouristCottonTailGuestUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.GuestDialog_TouristCottonTail.F_CottonTailModest
      }));
    }
  }
}
