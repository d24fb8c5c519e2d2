namespace Miraren
{
    /// <summary>
    /// Tells whether the code runs inside the data exporter, which builds the game's data without
    /// its templates loaded; the exporter sets isExporter before it starts.
    /// </summary>
    public static class ExporterUtil
    {
        public static bool isExporter;

        public static bool IsExporter()
        {
            return isExporter;
        }
    }
}
