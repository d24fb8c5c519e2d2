/*
 * Builds a fixed table of staff conversations and hands it to the DialogData base in a single
 * constructor call. The table is an array of twelve DialogSequence slots: six hold conversations
 * and six are null, so a conversation's index comes from its position in the initializer. Each
 * conversation is an ordered list of DialogMessage entries. Each message pairs a staff unit key
 * string with a speech bubble side and one or more localized lines read from ScriptLocalization.
 * The class declares no fields or methods of its own beyond this constructor.
 */
using I2.Loc;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template;

/// <summary>
/// Its only role is to supply its conversation table to DialogData. The speaker keys it uses are
/// IcebreakerStaffUnitData, AttendantStaffUnitData, SeerStaffUnitData, AccountantStaffUnitData,
/// TreasureHunterStaffUnitData and ChefStaffUnitData. They are passed as plain strings, so the
/// compiler does not check them against any type, and a misspelt key still builds.
/// </summary>
public class IcebreakerDialogData : DialogData
{
	/// <summary>
	/// Slots 0, 2, 4, 6, 8 and 11 hold conversations of 3, 5, 4, 7, 4 and 5 messages, and slots 1,
	/// 3, 5, 7, 9 and 10 are null. Inserting or dropping an entry moves every later conversation to
	/// a new index, so keep the nulls in place when editing. C# also requires the declared length
	/// of 12 to equal the number of initializer entries. Side is set per message, not per speaker:
	/// the Icebreaker key speaks from the right in the first five conversations but from the left
	/// in the last, where the Chef takes the right. Every ScriptLocalization property here is read
	/// while this constructor runs and is cast explicitly to StringParamLoc.
	/// </summary>
	public IcebreakerDialogData()
		: base(new DialogSequence[12]
		{
			DialogSequence.Create(new DialogMessage[3]
			{
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv02.A_IceBreakerLike,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv02.B_IceBreakerLikeNot
				}),
				DialogMessage.Create("AttendantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv02.C_AttendantQuestion }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv02.D_IceBreakerQuestion,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv02.E_IceBreakerPlucks,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv02.F_IceBreakerSilence
				})
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[5]
			{
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv03.A_IceBreakerMountain }),
				DialogMessage.Create("AttendantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv03.B_AttendantEverything }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv03.C_IceBreakerDontLikeU }),
				DialogMessage.Create("AttendantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv03.D_AttendantCries }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv03.E_IceBreakerLoves })
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[4]
			{
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv04.A_IceBreakerLook }),
				DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv04.B_SeerBackFace,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv04.C_SeerDigging,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv04.D_SeerBoot
				}),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv04.E_IceBreakerFuture }),
				DialogMessage.Create("SeerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Lv04.F_SeerStink })
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[7]
			{
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.A_AccountantGetDown }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.B_IceBreakerScurry,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.C_IceBreakerSquirrel,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.D_IceBreakerCatchIt
				}),
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.E_AccountantNoDig,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.F_AccountantDirty
				}),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.G_IceBreakerContinues,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.H_IceBreakerFindGift
				}),
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.I_AccountantDontChange }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.J_IceBreakerBirthday }),
				DialogMessage.Create("AccountantStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.K_AccountantHalfSmile,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_MissBalanceVersusNora.L_AccountantNag
				})
			}),
			
			null,
			
			DialogSequence.Create(new DialogMessage[4]
			{
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_WhyCamp.A_IceBreakerDoYouKnow }),
				DialogMessage.Create("TreasureHunterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_WhyCamp.B_TreasureHunterStars }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_WhyCamp.C_IceBreakerPopaMoma }),
				DialogMessage.Create("TreasureHunterStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_WhyCamp.D_TreasureHunterPoints,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_WhyCamp.E_TreasureHunterNorthStar
				})
			}),
			
			null,
			
			null,
			
			DialogSequence.Create(new DialogMessage[5]
			{
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.A_IceBreakerThreeChicks }),
				DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.B_ChefPlateOrCage }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[2]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.C_IceBreakerSecondThought,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.D_IceBreakerHatch
				}),
				DialogMessage.Create("ChefStaffUnitData", UnitSpeechBubble.Position.Right, new StringParamLoc[1] { (StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.E_ChefWhy }),
				DialogMessage.Create("IcebreakerStaffUnitData", UnitSpeechBubble.Position.Left, new StringParamLoc[3]
				{
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.F_IceBreakerHatchFollow,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.G_IceBreakerName,
					(StringParamLoc)ScriptLocalization.StaffDialog_IceBreaker_Birthday.H_IceBreakerTogether
				})
			})
		})
	{
	}
}
