/*
 * Supplies the confectioner's staff dialog as a fixed table handed to the DialogData base
 * constructor. The table has fourteen slots, and DialogData reads level n from slot n-1. So levels
 * 1, 3, 6, 8, 11 and 14 carry a conversation, and every other level is a null slot. Each
 * conversation is a DialogSequence of DialogMessage entries that name a speaker through the
 * inherited staff id constants, a speech bubble position, and one or more lines from I2
 * Localization's generated ScriptLocalization accessors. Walking the levels is left to DialogData:
 * GetNextDialogLineLvl skips the null slots, so from level 1 the next dialog level is 3.
 */
using I2.Loc;

namespace Miraren.TravellersCafe.Template
{
	using Miraren.TravellersCafe.View;
	using Miraren.TravellersCafe.View.Tutorial;
	
	/// <summary>
	/// DialogData.GetDialogDataByStaffId reaches this class only by name. It turns
	/// STAFF_CONFECTIONER, "ConfectionerStaffUnitData", into "ConfectionerDialogData", resolves
	/// that in the Miraren.TravellersCafe.Template namespace, then calls the parameterless
	/// constructor through Activator.CreateInstance. Because Type.GetType gets no assembly name
	/// here, the class must also sit in the same assembly as DialogData. Renaming or moving the
	/// class, or removing that constructor, makes the lookup yield null, which is cached for the
	/// confectioner id. After that, GetNextDialogLine returns -1 and GetDialogSequence returns null
	/// for it.
	/// </summary>
	public class ConfectionerDialogData : DialogData
	{
		/// <summary>
		/// Slot order is level order, so inserting or removing a null shifts every later
		/// conversation to a different level. For example, deleting the null after the first
		/// sequence moves the second conversation from level 3 to level 2. The ScriptLocalization
		/// properties are read here as the array is built, so the text comes from the language I2
		/// Localization has active at that moment. When built through GetDialogDataByStaffId, the
		/// instance is cached, so this happens once per process. Confectioner lines use ABOVE_LEFT
		/// and the other speaker ABOVE_RIGHT, except in the last conversation, where positions
		/// alternate message by message.
		/// </summary>
		public ConfectionerDialogData() : base(new DialogSequence[]
		{
			DialogSequence.Create(new DialogMessage[]
			{
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.A_ConfectionerMaster, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.B_ConfectionerWhy, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.C_ConfectionerArt, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.D_ConfectionerExpression, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.E_ConfectionerPerfectMedium, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.F_ConfectionerHands),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.G_GardenerPops, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.G_GardenerEww, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.H_GardenerSour),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_MasterConfectioner.I_GardenerLearn),
			}),

			null,

			DialogSequence.Create(new DialogMessage[]
			{
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.A_GardenerQuestion),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.B_ConfectionerYes),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.C_GardenerLoveHer),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.D_ConfectionerSometimes),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.E_GardenerOtherTimes),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.F_ConfectionerOtherWorld),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.G_GardenerMe),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.H_ConfectionerWhy),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.I_GardenerNotGoodEnough, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.J_GardenerEatEvenIfSour),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.K_ConfectionerNoNo, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.L_ConfectionerHolds, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.M_ConfectionerNotYou, ScriptLocalization.StaffDialog_Confectioner_NotGoodEnough.N_ConfectionerSharedLove),
			}),

			null,

			null,

			DialogSequence.Create(new DialogMessage[]
			{
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.A_GodmotherFrustrated),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.B_ConfectionerStubborn, ScriptLocalization.StaffDialog_Confectioner_HowToListen.C_ConfectionerGoodForHer),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.D_GodmotherListen),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.E_ConfectionerEasy),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.F_GodmotherHear, ScriptLocalization.StaffDialog_Confectioner_HowToListen.G_GodmotherEars),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.H_ConfectionerDuh),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_HowToListen.I_GodmotherListenWithHeart, ScriptLocalization.StaffDialog_Confectioner_HowToListen.J_GodmotherListenCouplesDont),
			}),

			null,

			DialogSequence.Create(new DialogMessage[]
			{
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.A_ConfectionerWhyMe),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.B_GodmotherCompetition, ScriptLocalization.StaffDialog_Confectioner_WhyMe.C_GodmotherPerfect),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.D_ConfectionerSameSpot),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.E_GodmotherTransform),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.F_ConfectionerNo),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.G_GodmotherDelicious),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.H_ConfectionerSuppose),
				DialogMessage.Create(STAFF_GODMOTHER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_WhyMe.I_ConfectionerChanging, ScriptLocalization.StaffDialog_Confectioner_WhyMe.J_ConfectionerHowToMakeCandy),
			}),

			null,

			null,

			DialogSequence.Create(new DialogMessage[]
			{
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.A_GardenerMoma),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.B_ConfectionerWhat),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.C_GardenerPutCandy),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.D_ConfectionerHowMany),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.E_GardenerTen),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.F_ConfectionerCountNow),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.G_GardenerCounting),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.H_ConfectionerGreenOnes),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.I_GardenerDontCount),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.J_ConfectionerWhyNot),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CountingLessons.K_GardenerNotByYou),
			}),

			null,

			null,

			DialogSequence.Create(new DialogMessage[]
			{
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.A_ConfectionerPours),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.B_ConfectionerDance),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.C_ConfectionerWisps),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.D_ConfectionerTosses),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.E_ConfectionerTwirls),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.F_ConfectionerPresents),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.G_GardenerButterfly),
				DialogMessage.Create(STAFF_CONFECTIONER, UnitSpeechBubble.Position.ABOVE_RIGHT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.H_ConfectionerYouAsButterfly, ScriptLocalization.StaffDialog_Confectioner_CandyDance.I_ConfectionerLeftWing, ScriptLocalization.StaffDialog_Confectioner_CandyDance.J_ConfectionerRightWing),
				DialogMessage.Create(STAFF_GARDENER, UnitSpeechBubble.Position.ABOVE_LEFT, ScriptLocalization.StaffDialog_Confectioner_CandyDance.K_GardenerLoveIt, ScriptLocalization.StaffDialog_Confectioner_CandyDance.L_GardenerPutsPouch, ScriptLocalization.StaffDialog_Confectioner_CandyDance.M_GardenerCries),
			}),
		})
		{
		}
	}
}
