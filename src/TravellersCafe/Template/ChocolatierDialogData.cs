/*
 * Builds a fixed set of staff dialogue scripts for the chocolatier entirely inside one
 * base-constructor call and stores nothing of its own. Six DialogSequence objects, each a chain of
 * DialogMessage entries, are interleaved with null slots and passed to DialogData as one
 * positional list of fourteen values. Each message combines three things: a unit data key string,
 * a screen side from UnitSpeechBubble.Position (imported with using static), and an array of
 * localized entries from the I2 ScriptLocalization class. Any storing, selecting or playing of
 * these sequences happens in DialogData or beyond.
 */
using Miraren.TravellersCafe.View.Tutorial;
using static Miraren.TravellersCafe.View.UnitSpeechBubble;
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
	/// <summary>
	/// Every message with the "ChocolatierStaffUnitData" key uses Position.Right, and every message
	/// from the gardener, confectioner or godmother keys uses Position.Left. Within each sequence,
	/// turns alternate between the chocolatier and one partner. All sequences open with the
	/// chocolatier except the second, which opens with the gardener. The speaker keys are plain
	/// string literals, so a mistyped key still compiles. It only shows up wherever
	/// DialogMessage.Create or later code resolves it. A key that is misspelled, as some
	/// ScriptLocalization member names are, has to stay exactly as written, because member names
	/// are checked by the compiler.
	/// </summary>
	public class ChocolatierDialogData : DialogData
	{
		/// <summary>
		/// The fourteen base arguments are positional. Counting from zero, the sequences sit at
		/// slots 0, 2, 5, 7, 10 and 13, and the nulls fill slots 1, 3, 4, 6, 8, 9, 11 and 12. What
		/// a null slot means is decided by DialogData. Adding or removing a single null would move
		/// every later sequence into a different slot. The ScriptLocalization getters are evaluated
		/// when this constructor runs, so their values at that moment are what DialogMessage.Create
		/// receives. Each new instance rebuilds all arrays, messages and sequences from scratch.
		/// The empty body means the derived class adds no state or behaviour beyond this data.
		/// </summary>
		public ChocolatierDialogData()
		:base(

			DialogSequence.Create(
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.A_ChocolatierMaster, ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.B_ChocolatierWhy, ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.C_ChocolatierBringJoy, ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.D_ChocolatierGive }),
				DialogMessage.Create( "GardenerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.E_GardenerChewArm, ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.F_GardenerChewLeg, ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.G_GardenerGobbles, ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.G_GardenerBest }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_MasterChocolatier.H_ChocolatierSmiles })
			),

			null,

			DialogSequence.Create(
				DialogMessage.Create( "GardenerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Fights.A_GardenerQuestion }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Fights.B_ChocolatierYes }),
				DialogMessage.Create( "GardenerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Fights.C_GardenerLoveCordelia }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Fights.D_ChocolatierOfCourse }),
				DialogMessage.Create( "GardenerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Fights.E_GardenerShouts }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Fights.F_ChocolatierHesitates, ScriptLocalization.StaffDialog_Chocolatier_Fights.G_ChocolatierNotEasy })
			),

			null,
			null,

			DialogSequence.Create(
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.A_ChocolatierMadeThis, ScriptLocalization.StaffDialog_Chocolatier_TheConflict.B_ChocolatierRose }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.C_ConfectionerThanks, ScriptLocalization.StaffDialog_Chocolatier_TheConflict.D_ConfectionerSavours, ScriptLocalization.StaffDialog_Chocolatier_TheConflict.E_ConfectionerHint }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.F_ChoclatierLikeThis }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.G_ConfectionerMoreMore }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.H_ChocolatierWeTalked }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.I_ConfectionerMoreAcorns }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheConflict.J_ChocolatierNothingElse })
			),

			null,

			DialogSequence.Create(
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.A_ChoclatierMadLove, ScriptLocalization.StaffDialog_Chocolatier_Consultation.B_ChoclatierNoDiff, ScriptLocalization.StaffDialog_Chocolatier_Consultation.C_ChoclatierShare, ScriptLocalization.StaffDialog_Chocolatier_Consultation.D_ChoclatierPerfect, ScriptLocalization.StaffDialog_Chocolatier_Consultation.E_ChoclatierDone }),
				DialogMessage.Create( "GodmotherStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.F_Godmother }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.G_ChocolatierDidntStop }),
				DialogMessage.Create( "GodmotherStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.H_GodmotherRightCare, ScriptLocalization.StaffDialog_Chocolatier_Consultation.I_GodmotherRootRot }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.J_ChocolatierWhatDo }),
				DialogMessage.Create( "GodmotherStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.K_GodmotherMeetCordelia, ScriptLocalization.StaffDialog_Chocolatier_Consultation.L_GodmotherHoldHer, ScriptLocalization.StaffDialog_Chocolatier_Consultation.M_GodmotherMistakes, ScriptLocalization.StaffDialog_Chocolatier_Consultation.N_GodmotherAzure }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_Consultation.O_ChocolatierHesitates, ScriptLocalization.StaffDialog_Chocolatier_Consultation.P_ChocolatierTry })
			),

			null,
			null,

			DialogSequence.Create(
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.A_ChocolatierTalk }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.B_ConfectionerDeny }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.C_ChocolatierRelate }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.D_ConfectionerDontCare }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.E_ChocolatierAcknowledge }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.F_ConfectionerYaWhy, ScriptLocalization.StaffDialog_Chocolatier_TheResolution.F_ConfectionerTrueTalents }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_TheResolution.G_ChocolatierMyPopa, ScriptLocalization.StaffDialog_Chocolatier_TheResolution.H_ChocolatierHomeButNot, ScriptLocalization.StaffDialog_Chocolatier_TheResolution.I_ChocolatierUnhappyChoc, ScriptLocalization.StaffDialog_Chocolatier_TheResolution.J_ChocolatierMeetYou, ScriptLocalization.StaffDialog_Chocolatier_TheResolution.K_ChocolatierRich, ScriptLocalization.StaffDialog_Chocolatier_TheResolution.L_ChocolatierRich })
			),

			null,
			null,

			DialogSequence.Create(
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.A_ChocolatierHoldsPaw, ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.B_ChocolatierHappy, ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.C_ChocolatierBecomeUnhappy, ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.D_ChocolatierNoPopa }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.E_ConfectionerEmbrace, ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.F_ConfectionerSorry }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.G_ChocolatierHard }),
				DialogMessage.Create( "ConfectionerStaffUnitData", Position.Left, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.H_ConfectionerHearYou }),
				DialogMessage.Create( "ChocolatierStaffUnitData", Position.Right, new StringParamLoc[] { ScriptLocalization.StaffDialog_Chocolatier_HugsAndKisses.I_ChocolatierHolds })
			)

		)
		{ }
	}
}
