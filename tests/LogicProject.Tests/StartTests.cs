using System;
using System.IO;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LogicProject.Tests
{
    public class StartTests
    {
        [Fact]
        public void SH_49_StartLoadsLogicLayerThenCallsHotfixHook()
        {
            string output = Run(() => Player.Program.Main(new[] { "garden", "--frames", "3" }));

            int initializing = output.IndexOf("[ILRUNTIME] Logic Project initializing...", StringComparison.Ordinal);
            int initialized = output.IndexOf("[ILRUNTIME] Logic Project initialized!", StringComparison.Ordinal);
            int hook = output.IndexOf("[MetaManagerExt].OnHotfixLoaderInitialized", StringComparison.Ordinal);
            Assert.True(initializing >= 0 && initializing < initialized && initialized < hook, output);
        }

        internal static string Run(Action action)
        {
            TextWriter original = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                EngineLoop.Reset();
                action();
            }
            finally
            {
                Console.SetOut(original);
                EngineLoop.Reset();
            }
            return writer.ToString();
        }
    }
}
