namespace Miraren.BattlePop.Localize
{
    /// <summary>
    /// Where the story assets are kept.
    /// </summary>
    public static class BundleConstants
    {
        public const string CUTSCENE_001_PREFABS_PATH = "cutscenes/chap001/prefabs";
    }
}
