/*
 * Builds a fixed script of staff conversations for the gardener unit and hands it to the
 * DialogData base class as a single array of DialogSequence entries. Each sequence is a run of
 * DialogMessage entries. Each message pairs a speaker key string, a speech bubble side from
 * UnitSpeechBubble.Position, and one or more lines of text read from I2 Localization's
 * ScriptLocalization properties. The class has no fields and no methods beyond its constructor, so
 * the whole script is assembled once, when an instance is created, and is not changed afterwards
 * by this class.
 */
using I2.Loc;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    /// <summary>
    /// The array passed to the base holds fourteen slots. Six of them are DialogSequence entries,
    /// at indexes 0, 2, 5, 7, 10 and 13, and the other eight are null. Because the nulls hold
    /// places, every sequence has a fixed index, so adding, removing or reordering any entry shifts
    /// the index of each later one. To replace a conversation, swap the entry in its own slot
    /// rather than inserting a new one. The sequences range from four messages (index 0) to eight
    /// messages (indexes 7 and 10).
    /// </summary>
    public class GardenerDialogData : DialogData
    {
        /// <summary>
        /// Each DialogMessage.Create call takes the speaker key first, then the bubble side, then
        /// its text lines in the order given. For example, the last message of the first sequence
        /// passes three strings, so it carries three lines for one speaker. The side is chosen per
        /// message rather than per speaker: the gardener key appears with both Left and Right. The
        /// speaker keys are plain string literals, so the compiler does not catch a misspelt key.
        /// The ScriptLocalization properties are read while this constructor runs, in argument
        /// order.
        /// </summary>
        public GardenerDialogData()
        : base(new DialogSequence[]
        {
			DialogSequence.Create(
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_TwoMums.A_GardenerDontUnderstand),
				DialogMessage.Create("GodmotherStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_TwoMums.B_GodmotherWhat),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_TwoMums.C_GardenerAskMe, ScriptLocalization.StaffDialog_Gardener_TwoMums.C_GardenerLowVoice),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_TwoMums.D_GardenerWeird, ScriptLocalization.StaffDialog_Gardener_TwoMums.E_GardenerNoPopa, ScriptLocalization.StaffDialog_Gardener_TwoMums.F_GardenerTwoMoma)
				),
			null,
			DialogSequence.Create(
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.A_GardenerWhatIsLove),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.B_ChocolatierLoveIsHug, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.C_ChocolatierHug),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.D_GardenerBigToLove),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.E_ChocolatierAnyoneCan),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.F_GardenerArmsShort),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.G_ChocolatierBrushWhiskers, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.H_ChocolatierInTime)
				),
			null,
			null,
			DialogSequence.Create(
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoWhatIsLove.A_GardenerWhatIsLove),
				DialogMessage.Create("ConfectionerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.B_ConfectionalLoveMagic, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.C_ConfectionalFlutters),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.D_GardenerNoLove, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.E_GardenerNoFlutter),
				DialogMessage.Create("ConfectionerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.F_ConfectionerButItDoes, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.G_ConfectionerTickles),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_CordeliaWhatIsLove.H_GardenerRaces)
				),
			null,
			DialogSequence.Create(
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.A_GardenerTickles),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.B_ChocolatierWhat),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.C_GardenerTicklesHarder),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.D_ChocolatierSquats, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.B_ChocolatierWhat),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.F_GardenerCries, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.G_GardenerNoFlutter, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.H_GardenerNoLaughter),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.I_ChocolatierOhLove, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.J_ChocolatierSwirls),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.K_ChocolatierSwirls),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_XocoHeartFlutter.L_ChocolatierSee)
				),
			null,
			null,
			DialogSequence.Create(
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_LargeMittens.A_GardenerExerts),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_LargeMittens.B_GardenerStrains),
				DialogMessage.Create("ConfectionerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_LargeMittens.C_ConfectionerHelp),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_LargeMittens.D_GardenerIDoIt, ScriptLocalization.StaffDialog_Gardener_LargeMittens.E_GardenerICan, ScriptLocalization.StaffDialog_Gardener_LargeMittens.F_GardenerDons),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_LargeMittens.G_GardenerHug, ScriptLocalization.StaffDialog_Gardener_LargeMittens.H_GardenerTrips),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_LargeMittens.I_GardenerHoldsBackTears),
				DialogMessage.Create("ConfectionerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_LargeMittens.J_ConfectionerCome),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_LargeMittens.K_GardenerHugAll, ScriptLocalization.StaffDialog_Gardener_LargeMittens.L_GardenerLove)
				),
			null,
			null,
			DialogSequence.Create(
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_Swing.A_GardenerHolds, ScriptLocalization.StaffDialog_Gardener_Swing.B_GardenerSwings),
				DialogMessage.Create("ConfectionerStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_Swing.C_ConfectionerDream),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_Swing.D_GardenerPonder, ScriptLocalization.StaffDialog_Gardener_Swing.E_GardenerExclaims),
				DialogMessage.Create("ChocolatierStaffUnitData", UnitSpeechBubble.Position.Right, ScriptLocalization.StaffDialog_Gardener_Swing.F_ChocolatierFather),
				DialogMessage.Create("GardenerStaffUnitData", UnitSpeechBubble.Position.Left, ScriptLocalization.StaffDialog_Gardener_Swing.G_GardenerDisbelief)
				)
		})
        {
          
        }
    }
}
