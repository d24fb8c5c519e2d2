/*
 * Supplies the scripted exchange played when the ArtFrog guest is unlocked: an eight-message
 * DialogSequence that alternates between the promoter staff unit and the ArtFrog guest unit. Every
 * line of text comes from I2 Localization's generated ScriptLocalization.GuestDialog_ArtFrog
 * accessors, so the wording lives in the localization data rather than in this class.
 */
using Miraren.TravellersCafe.View;
using Miraren.TravellersCafe.View.Tutorial;
using UnityEngine;
using DG.Tweening;
using I2.Loc;

namespace Miraren.TravellersCafe.Template {
    /// <summary>
    /// Overrides only GetUnlockDialogSequence from GuestDialogData.
    /// </summary>
    public class ArtFrogGuestDialogData : GuestDialogData {

        /// <summary>
        /// Builds a new DialogSequence on each call. Each DialogMessage pairs a unit data id string
        /// with a bubble position, and the promoter always stays on TOP_LEFT while the guest stays
        /// on TOP_RIGHT.
        /// </summary>
        public override DialogSequence GetUnlockDialogSequence() {
            // The final message passes two localized lines (H and I) to one DialogMessage.Create
            // call, so the guest speaks both in a single turn rather than as two separate
            // messages.
            return DialogSequence.Create(new DialogMessage[] {
                DialogMessage.Create(
                   "PromoterStaffUnitData",
                   UnitSpeechBubble.Position.TOP_LEFT,
                   ScriptLocalization.GuestDialog_ArtFrog.A_PromoterFamous
                ),
                DialogMessage.Create(
                   "ArtFrogGuestUnitData",
                   UnitSpeechBubble.Position.TOP_RIGHT,
                   ScriptLocalization.GuestDialog_ArtFrog.B_ArtFrogWho
                ),
                DialogMessage.Create(
                   "PromoterStaffUnitData",
                   UnitSpeechBubble.Position.TOP_LEFT,
                   ScriptLocalization.GuestDialog_ArtFrog.C_PromoterPicasso
                ),
                DialogMessage.Create(
                   "ArtFrogGuestUnitData",
                   UnitSpeechBubble.Position.TOP_RIGHT,
                   ScriptLocalization.GuestDialog_ArtFrog.D_ArtFrogForget
                ),
                DialogMessage.Create(
                   "PromoterStaffUnitData",
                   UnitSpeechBubble.Position.TOP_LEFT,
                   ScriptLocalization.GuestDialog_ArtFrog.E_PromoterForgetWhat
                ),
                DialogMessage.Create(
                   "ArtFrogGuestUnitData",
                   UnitSpeechBubble.Position.TOP_RIGHT,
                   ScriptLocalization.GuestDialog_ArtFrog.F_ArtFrogEverything
                ),
                DialogMessage.Create(
                   "PromoterStaffUnitData",
                   UnitSpeechBubble.Position.TOP_LEFT,
                   ScriptLocalization.GuestDialog_ArtFrog.G_PromoterEverythingQ
                ),
                DialogMessage.Create(
                    "ArtFrogGuestUnitData",
                    UnitSpeechBubble.Position.TOP_RIGHT,
                    ScriptLocalization.GuestDialog_ArtFrog.H_ArtFrogForgetToPaint,
                    ScriptLocalization.GuestDialog_ArtFrog.I_ArtFrogPaintChild
                )
            });
        }
    }
}
