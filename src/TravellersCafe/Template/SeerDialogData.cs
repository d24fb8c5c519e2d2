/*
 * Builds the seer's fixed set of scripted conversations and passes it to the DialogData base
 * constructor. Each DialogSequence lists DialogMessage entries in playing order. Each message
 * gives a speaker key string, a bubble side and one or more I2 ScriptLocalization lines. Null
 * entries hold empty slots so that every sequence stays at its array position.
 */
using UnityEngine;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template 
{
  /// <summary>
  /// Declares no members of its own. All of its content comes from the array passed to the base
  /// constructor.
  /// </summary>
  public class SeerDialogData : DialogData
  {
    /// <summary>
    /// The array has 14 slots. Sequences sit at indices 0, 2, 5, 7, 10 and 13, and nulls fill 1, 3,
    /// 4, 6, 8, 9, 11 and 12. Because of this the Dialog Sequence labels drift from the indices: 04
    /// is at index 5, 08 at 10 and 11 at 13. Adding or removing any entry shifts all later ones.
    /// The sequences at 0, 2, 5 and 7 are each one SeerStaffUnitData message of three to five
    /// lines. Sides are set per message, not per speaker: the seer is on the left at index 10,
    /// where ChefStaffUnitData takes the right, and on the right everywhere else.
    /// </summary>
    public SeerDialogData() : base(new DialogSequence[]{
      // Dialog Sequence 01
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Unlock.A_SeerCrazy,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Unlock.B_SeerSees,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Unlock.C_SeerShinyBox,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Unlock.D_SeerTap,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Unlock.E_SeerCrazyToo,
        }),
      }),
      null,
      // Dialog Sequence 02
      DialogSequence.Create(new DialogMessage[]{ 
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv02.A_SeerDrawCard,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv02.B_SeerDrawHermit,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv02.C_SeerVideoGames,
        }),
      }),
      // Dialog Sequence 03 POSTPONED
      null,
      null,
      // Dialog Sequence 04
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv03.A_SeerBread,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv03.B_SeerSign,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv03.C_SeerTrance,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv03.C_SeerLove,
        }),
      }),
      // Dialog Sequence 05 POSTPONED
      null,
      // Dialog Sequence 06
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv04.A_SeerPalm,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv04.B_SeerLooking4Love,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv04.C_SeerUnconditional,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Lv04.D_SeerHere4U,
        }),
      }),
      // Dialog Sequence 07 POSTPONED
      null,
      null,
      // Dialog Sequence 08
      DialogSequence.Create(new DialogMessage[]{ 
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.A_ChefAlessiaAgain,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.B_SeerDrinkTea,
        }),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.C_ChefYouCanRead,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.D_SeerInstantTea,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.E_SeerStare,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.F_SeerSee,
        }),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.G_ChefPurpleShadow,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.H_SeerSighs,
        }),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.I_ChefWhatDoesItMean,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.J_SeerYouCan,
        }),
        DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.K_ChefGreat,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_WillISeeAlessia.L_SeerDifficultChoice,
        }),
      }),
      // Dialog Sequence 09 POSTPONED.
      null,
      // Dialog Sequence 10
      null,
      // Dialog Sequence 11
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.A_SeerStareIntoFire,
        }),
        DialogMessage.Create("AttendantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.B_AttendantPuffy,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.C_SeerCloudy,
        }),
        DialogMessage.Create("AttendantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.D_AttendantDarkBrown,
        }),
        DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.E_SeerDarkDays,
        }),
        DialogMessage.Create("AttendantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.F_AttendantPatsFondly,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.G_AttendantSilly,
          I2.Loc.ScriptLocalization.StaffDialog_Seer_Smore.H_AttendantMakeSmore,
        }),
      }),
    }){

      
    }

  }
}
