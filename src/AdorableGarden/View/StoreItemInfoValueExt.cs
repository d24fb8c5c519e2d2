/*
 * Writes the offer's discount into the localized IAP.Discount text, passing GetDiscountValue
 * multiplied by 100.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoValueExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoValue info) {
            int discountValue = info.Offer.GetDiscountValue() * 100;
            info.valueText?.SetText((string)new StringParamLoc(ScriptLocalization.IAP.Discount, discountValue));
        }
    }
}
