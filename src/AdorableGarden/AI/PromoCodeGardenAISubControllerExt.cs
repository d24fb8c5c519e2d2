/*
 * Two separate ways to redeem promo codes. ProcessPromoCode sends the code to the server's
 * "promocode-claim" call. On success, it copies the mailbox from the response into the local
 * mailbox, and that is how rewards arrive. On an error, it shows a popup only for the invalid or
 * already-claimed tags. ClaimPromoCode is a coroutine that instead looks the code up in the local
 * PromoCodeDef table, shows an informational dialog, waits for it to close, then grants the
 * rewards locally and plays the chest opening.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Account;
using Miraren.Analytics;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
    public static class PromoCodeGardenAISubControllerExt
    {
        public static void ProcessPromoCode(GardenLogicContext gContext, string promoCode)
        {
            // A null or empty code returns before any request, so no server call or popup happens.
            if (string.IsNullOrEmpty(promoCode)) return;

            PlayerAuxSubManager playerAuxManager = MetaManager.instance.GetSubManager<PlayerAuxSubManager>();
            playerAuxManager.ServerGeneric("promocode-claim", (results) =>
            {
                // Success - reward arrives via mailbox sync (top-level field on this response).
                if (results.ContainsKey("mailboxManager") && results["mailboxManager"] != null)
                {
                    // The response field is turned back into text and deserialized into a new
                    // MailboxManager, whose contents are then copied into the existing instance.
                    MailboxManager mailboxManager = FullSerializerUtil.Deserialize<MailboxManager>(results["mailboxManager"].ToString());
                    gContext.Game.mailboxManager.CopyFrom(mailboxManager);
                }
            }, (err) =>
            {
                // The server uses two distinct tags: INVALID_PROMO_CODE for codes that don't exist or aren't
                // active right now (expired/unknown), PROMO_CODE_CLAIMED when the user already redeemed this one.
                // Both are expected user-recoverable outcomes — show a popup and mark handled.
                bool isInvalid = err.Contains("INVALID_PROMO_CODE") || err.Contains("PROMO_CODE_CLAIMED");
                // Contains is a substring match, so either tag anywhere in the message counts; any
                // other error returns false and is left unhandled by this callback.
                if (!isInvalid) return false;

                SkyDebug.LogWarning(string.Format("[{0}.{1}] Rejected '{2}': {3}", nameof(PromoCodeGardenAISubControllerExt), nameof(ProcessPromoCode), promoCode, err));
                MetaManager.instance.view.GetSubView<PopupDialogSubView>().ShowPopupDialog((StringParamLoc)ScriptLocalization.Word.Error, new StringParamLoc("PromoCode/Invalid"), (StringParamLoc)ScriptLocalization.Word.Ok);
                return true;
            }, true, new KeyValuePair<string, object>("promoCode", promoCode));
        }

        public static IEnumerator ClaimPromoCode(GardenLogicContext gContext, string promoCode)
        {
            PromoCodeDef def = PromoCodeDef.GetByPromoCode(promoCode);
            // An unknown code only logs a warning and ends the coroutine with no dialog and no
            // grant.
            if (def == null)
            {
                SkyDebug.LogWarning(string.Format("[{0}.{1}] Unknown promoCode: {2}", nameof(PromoCodeGardenAISubControllerExt), nameof(ClaimPromoCode), promoCode));
                yield break;
            }

            PopupDialogSubView popupView = MetaManager.instance.view.GetSubView<PopupDialogSubView>();
            // Single Ok button - informational confirmation.
            UIOverlayDialog confirmDialog = popupView.ShowPopupDialog(
                new StringParamLoc("PromoCode/Title"),
                new StringParamLoc("PromoCode/Claiming", promoCode),
                (StringParamLoc)ScriptLocalization.Word.Ok);
            while (confirmDialog?.IsOpen ?? false) yield return null;

            // Loot is granted only after the dialog closes; if ShowPopupDialog returned null, the
            // wait loop ends at once.
            List<LootResult> lootResults = LootUtil.GrantLootAndBoxes(gContext, def.rewards, AnalyticsSource.PromoCode, promoCode);
            // Yielding the nested enumerator makes this coroutine finish only after the
            // chest-opening sequence ends, while the rewards are already granted before it plays.
            yield return UIChestOpeningViewExt.PlayChestOpening(gContext.Game, gContext.View, lootResults);
        }
    }
}
