/*
 * Sets the header of the house decor item page shown during chest opening. The chest's dropType is
 * looked up as a decor template and mapped to a localization term. That term is then wrapped in
 * the unlocked-format term.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public static class UIChestOpeningItemPageHouseDecorExt
    {
        private const string HEADER_TERM_DEFAULT = "House/Decor";
        private const string HEADER_FORMAT_TERM = "House/DecorUnlocked";

        public static void OnInitialize(BaseGame game, BaseGameView gameView, UIChestOpeningItemPageHouseDecor itemPage)
        {
            if (itemPage == null || itemPage.headerText == null)
            {
                return;
            }

            var term = itemPage.Chest == null ? HEADER_TERM_DEFAULT : GetHeaderTerm(itemPage.Chest.dropType);
            SetHeaderText(itemPage, term);
        }

        private static void SetHeaderText(UIChestOpeningItemPageHouseDecor itemPage, string term)
        {
            // An empty term clears the header instead of formatting it.
            if (string.IsNullOrEmpty(term))
            {
                itemPage.headerText.SetText(string.Empty);
                return;
            }

            // The term is localized on its own and passed in as the parameter of the format term.
            itemPage.headerText.SetText((string)new StringParamLoc(HEADER_FORMAT_TERM, new StringParamLoc(term)));
        }

        private static string GetHeaderTerm(string decorTemplateId)
        {
            if (string.IsNullOrEmpty(decorTemplateId))
            {
                return HEADER_TERM_DEFAULT;
            }

            HouseDecorTemplate template = HouseDecorTemplate.GetById(decorTemplateId);
            if (template == null)
            {
                return HEADER_TERM_DEFAULT;
            }

            switch (template.decorSubType)
            {
                case HouseDecorSubType.WallType:
                case HouseDecorSubType.WallPaper:
                case HouseDecorSubType.Floor:
                    // Only these three subtypes get their own term, built from the enum name; for
                    // example, WallPaper gives HouseDecorSubType/WallPaper. An empty id, an
                    // unknown template or any other subtype falls back to the default term.
                    return $"HouseDecorSubType/{template.decorSubType}";
                default:
                    return HEADER_TERM_DEFAULT;
            }
        }
    }
}
