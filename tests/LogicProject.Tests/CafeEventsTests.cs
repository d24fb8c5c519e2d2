using I2.Loc;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.View;
using RedBlueGames.Tools.TextTyper;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace LogicProject.Tests
{
    public class CafeEventsTests
    {
        [Fact]
        public void TC_54_RotatingSixTimesSixtyDegreesGivesTheCellBack()
        {
            for (int x = -3; x <= 3; x++)
            {
                for (int y = -3; y <= 3; y++)
                {
                    Assert.Equal(new Vector2Int(x, y), HarvestSpiceUtil.RotateGrid(x, y, 6));
                }
            }
            Assert.NotEqual(new Vector2Int(2, 1), HarvestSpiceUtil.RotateGrid(2, 1, 1));
        }

        [Fact]
        public void TC_77_TapWhileTypingCompletesTheTextThenMovesToTheNext()
        {
            EngineLoop.Reset();
            CutsceneView view = new GameObject("Cutscene").AddComponent<CutsceneView>();
            view.textTyper = view.gameObject.AddComponent<TextTyper>();
            view.anim = view.gameObject.AddComponent<Animator>();
            view.nextArrow = new GameObject("NextArrow");
            view.textSequence = new[] { new LocalizedString { mTerm = "Cutscene/First line" }, new LocalizedString { mTerm = "Cutscene/Second" } };

            CutsceneViewController.ShowNextText(view);
            EngineLoop.RunFrame(0.01f);
            Assert.True(view.textTyper.IsTyping);
            Assert.False(view.nextArrow.activeSelf);

            view.OnSkipOrNext();
            Assert.False(view.textTyper.IsTyping);
            Assert.Equal(0, view.CurTextIndex);
            EngineLoop.RunFrame(0.01f);
            Assert.True(view.nextArrow.activeSelf);

            view.OnSkipOrNext();
            Assert.Equal(1, view.CurTextIndex);
            Assert.True(view.textTyper.IsTyping);
            view.OnSkipOrNext();
            Assert.True(CutsceneViewController.IsDone(view));
            EngineLoop.Reset();
        }
    }
}
