/*
 * Builds rich-text sprite tags for inline icons and keeps one shared set of prebuilt icon tags.
 */
using Miraren.Account;
using Miraren.UI;
using Miraren.Util;

namespace Miraren.Util
{
    public static class TextUtil
    {
        /// <summary>
        /// Example: "SpriteAsset_Icons", "Heart" and false give &lt;sprite="SpriteAsset_Icons"
        /// name="Heart" tint=0/&gt;; a true tint writes 1 instead.
        /// </summary>
        static string ConvertToTag(string spriteAssetName, string spriteName, bool tint = false)
        {
            using (StringBuild sb = StringBuild.Get())
            {
                return sb.AppendFormat("<sprite=\"{0}\" name=\"{1}\" tint={2}/>", spriteAssetName, spriteName, tint ? 1 : 0).ToString();
            }
        }

        /// <summary>
        /// The tags are built once, when this instance is created, and every caller reuses them.
        /// </summary>
        public static TextSpriteData TextSprites = new TextSpriteData();

        public class TextSpriteData
        {
            public string Acorn = ConvertToTag("SpriteAsset_Icons", "Acorn", false);
            public string Flour = ConvertToTag("SpriteAsset_Icons", "Flour", false);
            public string Heart = ConvertToTag("SpriteAsset_Icons", "Heart", false);
            public string Star = ConvertToTag("SpriteAsset_Icons", "Star", false);
            public string Spade = ConvertToTag("SpriteAsset_Icons", "Spade", false);
            public string Timer = ConvertToTag("SpriteAsset_Icons", "Timer", false);
        }
    }
}
