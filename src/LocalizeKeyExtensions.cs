using I2.Loc;
using Miraren.BattlePop.Localize;

namespace Miraren
{
    // In the framework's namespace, so that a file naming LocalizeKey by an alias reads its text too.
    public static class LocalizeKeyExtensions
    {
        /// <summary>
        /// The key's text: the first three parts of its name are the term's group, the rest its name.
        /// </summary>
        public static string GetText(this LocalizeKey key)
        {
            string name = key.ToString();
            int split = -1;
            for (int i = 0; i < 3 && split + 1 < name.Length; i++)
            {
                int next = name.IndexOf('_', split + 1);
                if (next < 0)
                {
                    return LocalizationManager.GetTranslation(name);
                }
                split = next;
            }
            return LocalizationManager.GetTranslation(name.Substring(0, split) + "/" + name.Substring(split + 1));
        }
    }
}
