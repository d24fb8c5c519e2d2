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

        /// <summary>
        /// The day the garden tests and the built cafe start on unless they set their own clock: none of the garden's or the
        /// cafe's shipped live events (`GardenEventsStartTemplates`, `LiveEventDefData`) runs on it.
        /// </summary>
        internal static readonly DateTimeOffset GardenTestDay = new DateTimeOffset(2026, 11, 10, 0, 0, 0, TimeSpan.Zero);

        /// <summary>
        /// Sets the server clock to that time; Run and the shared tests' fixture put it back.
        /// </summary>
        internal static void SetClock(DateTimeOffset now) => global::Miraren.ServerTimeSubManager.serverOffset = now - DateTimeOffset.UtcNow;

        /// <summary>
        /// Sets the server clock to midnight UTC of that day (in a shipped live event's window, say).
        /// </summary>
        internal static void SetClock(int year, int month, int day) => SetClock(new DateTimeOffset(year, month, day, 0, 0, 0, TimeSpan.Zero));

        /// <summary>
        /// Puts the server clock on GardenTestDay unless the test has set its own; the garden starts call it first.
        /// </summary>
        internal static void SetGardenTestDay()
        {
            if (global::Miraren.ServerTimeSubManager.serverOffset == TimeSpan.Zero)
            {
                SetClock(GardenTestDay);
            }
        }

        /// <summary>
        /// Starts the garden as the program does, with every guide marked completed before the first frame, and runs
        /// that frame.
        /// </summary>
        internal static global::Miraren.AdorableGarden.Core.GardenGameManager StartGardenAfterGuides()
        {
            SetGardenTestDay();
            new UnityEngine.GameObject("MetaManager").AddComponent<global::MetaManager>();
            global::Miraren.AdorableGarden.Core.GardenGameManager manager = new UnityEngine.GameObject("GardenGameManager").AddComponent<global::Miraren.AdorableGarden.Core.GardenGameManager>();
            manager.context.Game.guideManager.completedGuideIds.AddRange(global::Miraren.AdorableGarden.AI.GuideAISubController.controllers.ConvertAll(guide => guide.GetGuideId()));
            EngineLoop.RunFrame(1f / 30f);
            return manager;
        }

        /// <summary>
        /// Starts the cafe as the program does, with what a player holds later on built: the first decor of every slot,
        /// so every room is open, and the first tutorial's guest met (once the tutorial guests have come, the guests'
        /// pick chooses among the guests met).
        /// </summary>
        internal static global::Miraren.TravellersCafe.Core.CoreGameScene StartBuiltCafe()
        {
            SetGardenTestDay();
            global::Miraren.TravellersCafe.Core.CoreGameScene scene = NewCafeScene();
            foreach (global::Miraren.TravellersCafe.Template.DecorSlotData slotData in global::Miraren.TravellersCafe.Template.DecorSlotData.GetAll())
            {
                global::Miraren.TravellersCafe.Model.DecorSlot slot = scene.game.GetDecorSlot(slotData.templateId);
                if (slot.curDecorId == null)
                {
                    slot.UnlockDecor(slotData.decorTemplateIds[0]);
                    scene.view.GetSubView<global::Miraren.TravellersCafe.View.RoomsSubView>().GetRoomViewByTemplateId(slotData.roomTemplateId).UpdateDecorView(scene.game, scene.view, slot);
                }
            }
            scene.game.guestsManager.UnlockGuest("CampingRabbitGuestUnitData");
            return scene;
        }

        /// <summary>
        /// The cafe's scene root, made as the Player makes it in a new process: the buff library keeps one buff an id
        /// with its state (the chef's cooking step) for the process, so an earlier test's buffs are dropped first; the
        /// tutorial guides keep theirs too (the truck-tips guide shown once, the promote guide's timing), so they are made
        /// anew, and the device's preferences (the rate-us count, the quests' last check) start empty.
        /// </summary>
        internal static global::Miraren.TravellersCafe.Core.CoreGameScene NewCafeScene()
        {
            ((System.Collections.IDictionary)typeof(global::Miraren.TravellersCafe.Buff.BuffLibrary).GetField("buffCollection", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
            global::Miraren.TravellersCafe.AI.TutorialAISubController.controllers = global::Miraren.TravellersCafe.AI.TutorialAISubController.controllers.ConvertAll(guide => (global::Miraren.TravellersCafe.AI.TutorialAISubController)Activator.CreateInstance(guide.GetType()));
            UnityEngine.PlayerPrefs.DeleteAll();
            return new UnityEngine.GameObject("CoreGameScene").AddComponent<global::Miraren.TravellersCafe.Core.CoreGameScene>();
        }

        /// <summary>
        /// Takes the templates a test added out of the table by id that their class (or its base) keeps for the process, so
        /// that later tests' starts find the shipped templates only.
        /// </summary>
        internal static void RemoveTemplates(Type registry, params string[] templateIds)
        {
            for (Type type = registry; type != null; type = type.BaseType)
            {
                foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
                {
                    if (field.GetValue(null) is System.Collections.IDictionary byId)
                    {
                        Array.ForEach(templateIds, byId.Remove);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Runs the player's tap that opens an overlay with the account in the dim-tap-to-close cohort (a server's A/B
        /// answer), then, past the overlay's tap lock, taps the dimmed background behind it (where one was opened so).
        /// </summary>
        internal static void TapDimmedBackground(Action open)
        {
            int cohort = global::Miraren.ClientConfig.config.abTestOverride;
            global::Miraren.ClientConfig.config.abTestOverride = (int)global::Miraren.Util.Config.ConfigUtilExt.ABModes.DimTapToClose;
            try
            {
                open();
            }
            finally
            {
                global::Miraren.ClientConfig.config.abTestOverride = cohort;
            }
            for (int i = 0; i < 10; i++)
            {
                EngineLoop.RunFrame(0.1f);
            }
            global::MetaManager.MetaView.GetSubView<global::Miraren.UI.OverlayTapToClose>().tapCatcher?.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        }

        /// <summary>
        /// What the action logs, the engine's frames and clock going on as they were.
        /// </summary>
        internal static string Log(Action action)
        {
            TextWriter original = Console.Out;
            StringWriter writer = new StringWriter();
            Console.SetOut(writer);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(original);
            }
            return writer.ToString();
        }

        internal static string Run(Action action)
        {
            TextWriter original = Console.Out;
            TimeSpan offset = global::Miraren.ServerTimeSubManager.serverOffset;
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
                global::Miraren.ServerTimeSubManager.serverOffset = offset;
                EngineLoop.Reset();
            }
            return writer.ToString();
        }
    }
}
