// Engine behaviour seen through the project's scripts: a named coroutine on simulated time, tweens ending in the pool, text callbacks.
using FenriNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class EngineBehaviourTests
    {
        [Fact]
        public void GameLoseFormCountsDownThenShowsGameOver()
        {
            TestGame.StartToMenu();
            // GameForm.StartGame sets the state of the level's controller; the rest of the level is not needed.
            new GameObject("GameController").AddComponent<GameController>();
            // The game form is opened and waited for before the lose form, as in a level.
            GameEntry.UI.OpenUIForm(UIFormId.GameForm);
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("GameForm"), 1f));
            GameEntry.UI.OpenUIForm(UIFormId.GameLoseForm);
            // The countdown text starts at 3.
            Assert.True(TestGame.RunUntil(() => Engine.Screen().Contains("UI/Default/GameLoseForm/CountDown/Time  \"3\""), 1f));

            // 1.5 s more brings the count to 1, and the game-over panel is not shown yet.
            Engine.Run(1.5f);
            string screen = Engine.Screen();
            Assert.Contains("GameLoseForm/CountDown/Time  \"1\"", screen);
            Assert.DoesNotContain("GameLoseForm/GameOver", screen);

            // A further 1.6 s ends the countdown: its panel goes away and the game-over panel
            // appears with its GetCoin button.
            Engine.Run(1.6f);
            screen = Engine.Screen();
            Assert.Contains("UI/Default/GameLoseForm/GameOver/GetCoin  [button]", screen);
            Assert.DoesNotContain("GameLoseForm/CountDown", screen);
        }

        [Fact]
        public void ShowMsgRisesFadesAndGoesBackToThePool()
        {
            TestGame.StartToMenu();
            Transform root = GameObject.Find("UIObjectRoot").transform;
            // The first call creates a ShowMsg clone under UIObjectRoot; after one step it is
            // child 0.
            Utils.ShowMsg("first", 1f);
            Engine.Step();
            ShowMsg item = root.GetChild(0).GetComponent<ShowMsg>();
            Assert.Contains("UIObjectRoot/ShowMsg(Clone)/bg  \"first\"", Engine.Screen());

            // Rise 1 s, stay 1 s, fade 0.3 s.
            Engine.Run(2.2f);
            // At 2.2 s the fade, which runs from 2.0 to 2.3 s, is still under way, so the item is
            // active and bg has risen above y 95.
            Assert.True(item.gameObject.activeSelf);
            Assert.True(item.transform.Find("bg").localPosition.y > 95f);
            // 0.2 s more passes 2.3 s, so the item has been deactivated and returned to the pool.
            Engine.Run(0.2f);
            Assert.False(item.gameObject.activeSelf);

            // The second message reuses the pooled object: there is still one child, and it is
            // active again with alpha back to 1 and the new text.
            Utils.ShowMsg("second", 1f);
            Assert.Equal(1, root.childCount);
            Assert.True(item.gameObject.activeSelf);
            Assert.Equal(1f, item.GetComponent<CanvasGroup>().alpha);
            Assert.Contains("UIObjectRoot/ShowMsg(Clone)/bg  \"second\"", Engine.Screen());
        }

        [Fact]
        public void NonBreakingSpaceTextReplacesSpacesWhenTheTextChanges()
        {
            // Reset alone is enough, because the component is tested on a bare GameObject with no
            // game started.
            Engine.Reset();
            Text text = new GameObject("Label").AddComponent<NonBreakingSpaceTextComponent>().GetComponent<Text>();
            // Setting the text runs the component's callback, which replaces each ordinary space
            // with U+00A0.
            text.text = "Level 3 done";
            Assert.Equal("Level\u00A03\u00A0done", text.text);
        }
    }
}
