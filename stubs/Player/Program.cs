// The start: plays the Unity engine's part only. It creates the scene's root object with the game's root component, then runs the frame loop.
using System;
using Miraren;
using UnityEngine;
using UnityEngine.StandIn;

namespace Player
{
    /// <summary>
    /// Picks garden, avatar or cafe from the first argument, exits with 2 on bad input, and steps a
    /// fixed 1/30 s per frame, endlessly unless --frames is given.
    /// </summary>
    public static class Program
    {
        const float FrameSeconds = 1f / 30f;

        public static int Main(string[] args)
        {
            string game = args.Length > 0 ? args[0] : "garden";
            if (game != "garden" && game != "avatar" && game != "cafe")
            {
                Console.Error.WriteLine("usage: Player garden|avatar|cafe [--frames N]");
                return 2;
            }
            int frames = -1;
            int index = Array.IndexOf(args, "--frames");
            if (index >= 0 && (index + 1 >= args.Length || !int.TryParse(args[index + 1], out frames)))
            {
                Console.Error.WriteLine("--frames takes a whole number");
                return 2;
            }
            new GameObject("MetaManager").AddComponent<MetaManager>();
            if (game == "cafe")
            {
                new GameObject("CoreGameScene").AddComponent<Miraren.TravellersCafe.Core.CoreGameScene>();
            }
            else if (game == "avatar")
            {
                new GameObject("AvatarGameManager").AddComponent<Miraren.AdorableGarden.Core.AvatarGameManager>();
            }
            else
            {
                new GameObject("GardenGameManager").AddComponent<Miraren.AdorableGarden.Core.GardenGameManager>();
            }
            for (int frame = 0; frames < 0 || frame < frames; frame++)
            {
                EngineLoop.RunFrame(FrameSeconds);
            }
            return 0;
        }
    }
}
