/*
 * Builds the salesman's fixed set of scripted conversations and passes it to the DialogData base
 * constructor, which is the only place the set goes. Each DialogSequence is one conversation, and
 * its DialogMessage entries play in the order written. Each message names its speaker by a unit
 * data key string, puts that speaker's bubble on the right or left, and carries one or more I2
 * ScriptLocalization lines, shown in array order. Null entries fill slots in the outer array so
 * that each sequence keeps its array position.
 */
using UnityEngine;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template
{
  /// <summary>
  /// Declares no members of its own. Everything it holds is set up by the base constructor call
  /// below, so changing a conversation means editing that array literal.
  /// </summary>
  public class SalesmanDialogData : DialogData
  {
    /// <summary>
    /// The array has 11 slots. Sequences sit at indices 0, 1, 3, 5, 7 and 10, and nulls at 2, 4, 6,
    /// 8 and 9. The blocks labelled 01 and 02 are at indices 0 and 1, and those labelled 03, 05, 07
    /// and 10 are at the index equal to their label. Adding or removing any entry, null or not,
    /// shifts every later sequence by one. In all six sequences SalesmanStaffUnitData speaks from
    /// the right and the other character from the left. The sequence at index 3 uses the
    /// Baker_Unlock term B_BakerYes twice.
    /// </summary>
    public SalesmanDialogData() : base(new DialogSequence[]{
      // Dialog Sequence 01
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.A_SalesmanBest,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.B_SalesmanBestWorld,
        }),
        DialogMessage.Create("CampingRabbitGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.C_CampingRabbitTakeOne,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.D_SalesmanAttitude,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.E_SalesmanPairs,
        }),
        DialogMessage.Create("CampingRabbitGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.F_CampingRabbitGuess,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Unlock.G_SalesmanDeal,
        }),
      }),
      // Dialog Sequence 02
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.A_CollegeBearWant,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.B_SalesmanUsedCars,
        }),
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.C_CollegeBearHow,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.D_SalesmanGoodAcorns,
        }),
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.E_CollegeBearBread,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.F_SalesmanEpiphany,
        }),
        DialogMessage.Create("CollegeBearGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl02.G_CollegeBearFrustrated,
        }),

      }),
      null,
      // Dialog Sequence 03
      DialogSequence.Create(new DialogMessage[]{ 
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl03.A_SalesmanManyFriends,
        }),
        DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl03.C_SalesmanManyFriends,
        }),
        DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Baker_Unlock.B_BakerYes,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl03.E_SalesmanWhyOnlyU,
        }),
        DialogMessage.Create("BakerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl03.F_BakerDunno,
        }),

      }),
      // Dialog Sequence 04 POSTPONED
      null,
      // Dialog Sequence 05
      DialogSequence.Create(new DialogMessage[]{ 
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl04.A_SalesmanWrong,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl04.B_SalesmanLikeOrNot,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl04.C_SalesmanListen,
        }),
        DialogMessage.Create("ShibaDadGuestUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_Lvl04.D_ShibaDone,
        }),        
      }),
      // Dialog Sequence 06 POSTPONED
      null,
      // Dialog Sequence 07
      DialogSequence.Create(new DialogMessage[]{
        DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_BananaSplit.A_PromoterSinking,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_BananaSplit.B_SalesmanDelicious,
        }),
        DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_BananaSplit.C_PromoterEating,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_BananaSplit.D_SalesmanLick,
        }),
        DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_BananaSplit.E_PromoterGoodDesign,
        }),
      }),
      // Dialog Sequence 08 POSTPONED
      null,
      // Dialog Sequence 09 POSTPONED
      null,
      // Dialog Sequence 10
      DialogSequence.Create(new DialogMessage[]{ 
        DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.A_MusicianHelpMe,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.B_SalesmanOfCourse,
        }),
        DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.C_MusicianHelpSell,
        }),
        DialogMessage.Create("SalesmanStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.D_SalesmanDone,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.E_Salesman15Min,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.F_SalesmanSoldOut,
        }),
         DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[]{ 
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.G_MusicianExcited,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.H_MusicianWeekLater,
          I2.Loc.ScriptLocalization.StaffDialog_Salesman_SellingTickets.I_MusicianOnlyOne,
        }),
      }),
    }){
    }
  }
}
