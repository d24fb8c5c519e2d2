namespace HotfixLoader
{
    /// <summary>
    /// Loads the logic layer for the root component: runs its entry point, LogicProject.Bootstrap.Init.
    /// </summary>
    public static class LogicProjectLoader
    {
        public static void Load()
        {
            LogicProject.Bootstrap.Init();
        }
    }
}
