/*
 * Defines the accountant's staff dialogs as one fixed list of scripted conversations, passed
 * positionally to the DialogData base constructor. Each DialogSequence is a series of
 * DialogMessage entries. Each entry names the speaker by a unit-data key string, picks a
 * speech-bubble side by casting 0 or 1 to Position, and carries one or more localized lines from
 * ScriptLocalization. Null entries in the list are slots that have no conversation. Nothing here
 * runs logic of its own. All behaviour of the built data lives in the base class.
 */
using I2.Loc;
using Miraren.TravellersCafe.View.Tutorial;
using static Miraren.TravellersCafe.View.UnitSpeechBubble;

namespace Miraren.TravellersCafe.Template
{
  /// <summary>
  /// Holds no fields or methods of its own. An instance is fully set up once the base constructor
  /// has received the sequence list.
  /// </summary>
  public class AccountantDialogData : DialogData
  {
    /// <summary>
    /// The order of the eleven arguments is the contract with the base class. Slots three, five,
    /// seven, nine and ten are null, so the FarmTruck sequence sits sixth and AccountantBegins
    /// eleventh. Deleting or adding a null would shift every later conversation into another slot.
    /// In every message here the accountant uses side 0, while the chef and promoter use side 1, so
    /// each speaker keeps one side. Lv03 is an accountant monologue, so all five of its messages
    /// sit on side 0. A message with several stringLocs, such as the six-line accountant turn in
    /// AccountantBegins, keeps those lines in one message under one speaker rather than splitting
    /// them into separate turns.
    /// </summary>
    public AccountantDialogData()
      : base(DialogSequence.Create(DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Unlock.A_AccountantAcornsAround
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Unlock.B_ChefPickUpLater
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Unlock.C_AccountantNotOnTrees
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[2]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Unlock.D_ChefTheyDo,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Unlock.E_ChefSigh
      })), DialogSequence.Create(DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv02.A_AccountantTooLong
      }), DialogMessage.Create("PromoterStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv02.B_PromoterFashion
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv02.C_AccountantPlucks
      }), DialogMessage.Create("PromoterStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv02.D_PromoterOww
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv02.E_AccountantTidy
      })), (DialogSequence) null, DialogSequence.Create(DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv03.A_AccountantNag
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv03.B_AccountantSingleMom
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv03.C_AccountantNineKidsNag
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv03.D_AccountantGrandKids
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv03.E_AccountantSmile
      })), (DialogSequence) null, DialogSequence.Create(DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_FarmTruck.A_AccountantPong
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_FarmTruck.B_GinoWhat
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_FarmTruck.C_AccountantUseSpace
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_FarmTruck.D_GinoGetDown
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_FarmTruck.E_AccountantContinues
      })), (DialogSequence) null, DialogSequence.Create(DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv04.A_AccountantYourDad
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv04.B_ChefPocketWatch
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv04.C_AccountantTimeIsRight
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv04.D_ChefPocketWhen
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[2]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv04.E_AccountantHow,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_Lv04.F_AccountantSlap
      })), (DialogSequence) null, (DialogSequence) null, DialogSequence.Create(DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.A_ChefHowMeet
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.B_AccountantBoring
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.C_ChefPlease
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[6]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.D_AccountantOhOk,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.E_AccountantWas,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.F_AccountantHot,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.G_AccountantSuitors,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.H_AccountantMissing,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.I_AccountantWhiskers
      }), DialogMessage.Create("ChefStaffUnitData", speechBubblePosition: (Position) 1, stringLocs: new StringParamLoc[1]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.J_ChefNotPopa
      }), DialogMessage.Create("AccountantStaffUnitData", speechBubblePosition: (Position) 0, stringLocs: new StringParamLoc[5]
      {
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.K_AccountantLaughs,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.L_AccountantHeWas,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.M_AccountantEyes,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.N_AccountantSweptMe,
        (StringParamLoc) ScriptLocalization.StaffDialog_Accountant_AccountantBegins.O_AccountantStares
      })))
    {
    }
  }
}
