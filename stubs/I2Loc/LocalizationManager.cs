// Stand-in for I2 Localization (I2.Loc): term lookup and localized-string fields; no language source is loaded, so every term reads as its own name.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term)
        {
            return Term;
        }
    }

    [System.Serializable]
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s)
        {
            return s.ToString();
        }

        public override string ToString()
        {
            return LocalizationManager.GetTranslation(mTerm);
        }
    }
}
