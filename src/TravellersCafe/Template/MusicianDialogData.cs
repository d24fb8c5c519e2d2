/*
 * Builds the fixed table of staff conversations in which the Musician unit key takes part, and
 * passes it to the DialogData base from the constructor. The table is an array of eleven
 * DialogSequence slots: six hold conversations and five are null, so each conversation's index is
 * fixed by where it sits in the initializer. A conversation is an ordered DialogMessage list. Each
 * message names a staff unit by key string, chooses a speech bubble side and carries one or more
 * localized lines taken from ScriptLocalization and cast to StringParamLoc. Nothing is stored
 * outside the base call.
 */
using I2.Loc;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template;

/// <summary>
/// Its only role is to supply the conversation table, and all other behaviour comes from
/// DialogData. The speaker keys here are PromoterStaffUnitData, MusicianStaffUnitData,
/// ChefStaffUnitData and AccountantStaffUnitData. They are given as plain strings that the compiler
/// does not check, so renaming a unit type does not flag these uses.
/// </summary>
public class MusicianDialogData : DialogData
{
	/// <summary>
	/// Slots 0, 1, 3, 5, 7 and 10 hold conversations of 2, 4, 4, 3, 7 and 7 messages, and slots 2,
	/// 4, 6, 8 and 9 are null. Adding or removing an entry shifts every later conversation's index,
	/// and C# requires the declared length of 11 to match the entry count. Side is chosen per
	/// message: in slot 7 the Musician key speaks five messages in a row, alternating right and
	/// left. A message can carry several lines, up to four in the Musician's reply in slot 0. The
	/// ScriptLocalization properties are read when this constructor runs.
	/// </summary>
	public MusicianDialogData()
		: base(new DialogSequence[11]
		{
			DialogSequence.Create(new DialogMessage[2]
			{
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.A_PromoterSweats,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.B_PromoterStep,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.C_PromoterCello
				}),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[4]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.D_MusicianPurrfect,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.E_MusicianTremble,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.F_MusicianFeel,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Unlock.G_MusicianRest
				})
			}),
			
			DialogSequence.Create(new DialogMessage[4]
			{
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lv02.A_MusicianBach }),
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lv02.B_PromoterMJ }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lv02.C_MusicianBlasphemy }),
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lv02.D_PromoterBeatIt })
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[4]
			{
				DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl03.A_ChefFull,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl03.B_ChefFast
				}),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl03.C_MusicianBelinda }),
				DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl03.D_ChefWho }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl03.E_MusicianNoMeet,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl03.F_MusicianCello
				})
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[3]
			{
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl04.A_PromoterTickets }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl04.B_MusicianThankYou,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl04.C_MusicianTogether,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl04.D_MusicianAccept
				}),
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Lvl04.E_MusicianNoWords })
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[7]
			{
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.A_MusicianTrance }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.B_MusicianCrescendo }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.C_MusicianBreaks }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.D_MusicianBewilderment }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.E_MusicianBelindaNo }),
				DialogMessage.Create("PromoterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.F_PromoterGotYou,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.G_PromoterApplyString,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.H_PromoterNew
				}),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.I_MusicianRubsEyes,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_BrokenString.J_MusicianThankYou
				})
			}),
			
			null,
			
			null,
			
			DialogSequence.Create(new DialogMessage[7]
			{
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.A_AccountantYouLike }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.B_MusicianBlushes,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.C_MusicianDenial
				}),
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.D_AccountantLikesYou }),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.E_MusicianNonsense }),
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.F_AccountantPlucks,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.G_AccountantFamily,
					(StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.H_AccountantHurt
				}),
				DialogMessage.Create("MusicianStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.I_MusicianI }),
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_Musician_Confrontation.J_AccountantEasy })
			})
		})
	{
	}
}
