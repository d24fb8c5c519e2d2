using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.View {

    /// <summary>
    /// Refreshes a resource count label. It sets the label colour when a colour mode is set, shows
    /// the localized "Free" word for counts of zero or less when asked to, and otherwise writes the
    /// count, optionally followed by the spec's name. GetTextColor picks that colour by comparing
    /// the count with what the player holds.
    /// </summary>
    public static class UIResourceInfoCountExt {

        #region Events

        public static void OnResourceChanged(BaseGame game, UIResourceInfoCount info) {
            // Labels without text, or with an unsupported spec type, are left unchanged.
            if (info.text == null || !info.SpecType.IsSupportedType()) {
                return;
            }

            if (info.colorChangeMode != UIResourceInfoCount.ColorChangeMode.None) {
                Color textColor = GetTextColor(game, info);
                info.text.SetColor(textColor);
            }

            // The colour is applied before this early return, so a "Free" label still gets its
            // free or enough colour.
            if (info.showFreeOnZero && info.Count <= IdleNum.zero) {
                info.text.SetText(I2.Loc.ScriptLocalization.Word.Free);
                return;
            }

            if (info.addSpecName) {
                info.text.SetText($"{info.Count} {info.SpecType.GetName()}");
            } else {
                info.text.SetText(info.Count.ToString());
            }
        }

        #endregion

        #region Private / Implementation

        /// <summary>
        /// The free colour wins when the count is zero or less and IfFree is set. Otherwise
        /// IfNotEnough compares the count with what the player owns. For example, a count of 50
        /// against 30 owned gives notEnoughColor, and 30 against 50 gives enoughColor. With neither
        /// flag applying, the result is defaultColor.
        /// </summary>
        private static Color GetTextColor(BaseGame game, UIResourceInfoCount info) {
            bool isFree = info.Count <= IdleNum.zero;

            if (info.colorChangeMode != UIResourceInfoCount.ColorChangeMode.None) {
                Color result = info.defaultColor;

                if (isFree && info.colorChangeMode.HasFlag(UIResourceInfoCount.ColorChangeMode.IfFree)) {
                    result = info.freeColor;
                } else if (info.colorChangeMode.HasFlag(UIResourceInfoCount.ColorChangeMode.IfNotEnough)) {
                    if (game != null) {
                        IdleNum targetCount = IdleNum.zero;
                        if (info.SpecType.IsResource()) {
                            // Resources are read from the resource count. Other supported specs
                            // are counted through an empty LootChest of that spec.
                            targetCount = game.GetResourceCount(info.SpecType);
                        } else if (info.SpecType.IsSupportedType()) {
                            targetCount = game.GetPlayerOwnCount(new LootChest(info.SpecType, IdleNum.zero));
                        }
                        result = info.Count <= targetCount ? info.enoughColor : info.notEnoughColor;
                    } else {
                        // With no game to check against, the label is shown as affordable.
                        result = info.enoughColor;
                    }
                }

                return result;
            }

            return info.defaultColor;
        }

        #endregion

    }

}
