// Playing a level on the Game scene fixture: the object pool, spawning, blades, coins and pickups, win, lose, the boss, the result form.
using System.Collections.Generic;
using System.Linq;
using FenriNex;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class LevelTests : System.IDisposable
    {
        /// <summary>
        /// Records the log so each test can end by asserting that no error was logged.
        /// </summary>
        private readonly LogRecorder log = new LogRecorder();

        public void Dispose()
        {
            log.Dispose();
        }

        [Fact]
        public void ThePoolHandsOutAFreeObjectOfThatPoolOrANewOne()
        {
            // A real level is started because the enemy half of this test needs the spawner
            // running along with the pool.
            GameController game = StartLevel(1);
            var got = new List<(GameObject obj, bool isFirst)>();
            // Spawn_Async reports each object with a flag that is true when the object was newly
            // made; got collects both, in order.
            System.Action<string> spawn = pool => GameEntry.MyObjectPool.Spawn_Async(pool, AssetUtility.GetEntityAsset("FallWeapen"), (o, first) => got.Add((o, first)));

            spawn("A");
            // Pool A has nothing free yet, so the object arrives later, new and active.
            Assert.True(TestGame.RunUntil(() => got.Count == 1, 1f));
            GameObject a = got[0].obj;
            Assert.True(got[0].isFirst && a.activeSelf);
            // Unspawn deactivates the object and keeps it as a free object of pool A.
            GameEntry.MyObjectPool.Unspawn("A", a);
            Assert.False(a.activeSelf);
            spawn("B"); // another pool's object is not handed out
            Assert.True(TestGame.RunUntil(() => got.Count == 2, 1f));
            Assert.True(got[1].isFirst);
            Assert.NotSame(a, got[1].obj);
            spawn("A"); // a free one comes at once, active again
            // The count reaches 3 with no engine step, so a free object is handed out at once,
            // flagged as not new.
            Assert.Equal(3, got.Count);
            Assert.Equal((a, false), got[2]);
            Assert.True(a.activeSelf);
            GameEntry.MyObjectPool.Unspawn("B", got[1].obj);
            // Object B is returned to its pool and then destroyed; the step lets Unity's
            // end-of-frame destruction take place.
            Object.Destroy(got[1].obj);
            Engine.Step();
            spawn("B"); // one destroyed meanwhile is dropped
            Assert.True(TestGame.RunUntil(() => got.Count == 4, 1f));
            // got[3].obj != null uses Unity's null check, which treats destroyed objects as null,
            // so the object is a fresh one.
            Assert.True(got[3].isFirst && got[3].obj != null);

            // An enemy killed goes back to its pool and comes back with its shadow and hp.
            Assert.True(TestGame.RunUntil(() => game.enemyList.Count > 0, 2f));
            var enemy = (Enemy)game.enemyList[0];
            // Kill keeps making blade contact until the enemy's collider turns off, which marks
            // its death.
            Kill(enemy);
            // The shadow is hidden at the moment of death.
            Assert.False(enemy.transform.Find("Shadow").gameObject.activeSelf);
            Assert.True(TestGame.RunUntil(() => !enemy.gameObject.activeSelf, 2f));
            Assert.DoesNotContain(enemy, game.enemyList);
            // The dead enemy is deactivated and leaves enemyList; the spawner then reuses the same
            // pooled instance, so that very object joins the list again.
            Assert.True(TestGame.RunUntil(() => game.enemyList.Contains(enemy), 2f));
            Engine.Step();
            Assert.True(enemy.gameObject.activeSelf && enemy.GetComponent<PolygonCollider2D>().enabled);
            Assert.True(enemy.transform.Find("Shadow").gameObject.activeSelf);
            // A reused enemy shows the full hp of 100 again.
            Assert.Equal("100", HpText(enemy));
            Assert.Empty(log.Errors);
        }

        [Fact]
        public void ALevelSpawnsItsEnemiesAtMostTenAlive()
        {
            // Level 2: 12 enemies of ids 1 and 2.
            GameController game = StartLevel(2);
            // Level 2 has 12 enemies, but the living count reaches 10 and is still 10 a second
            // later.
            Assert.True(TestGame.RunUntil(() => game.enemyList.Count == 10, 4f));
            Engine.Run(1f);
            Assert.Equal(10, game.enemyList.Count);
            // Each has run from its place on the circle of 6 toward the hero (who walks on).
            Assert.All(game.enemyList, e => Assert.InRange(Vector3.Distance(e.transform.position, Player.Instance.transform.position), 0f, 6f));

            int kills = 0;
            var ids = new HashSet<int>();
            // Each frame of the wait records the ids of the living enemies and slashes them all,
            // until the controller reaches End or 20 s pass.
            Assert.True(TestGame.RunUntil(() =>
            {
                ids.UnionWith(game.enemyList.Select(e => ((Enemy)e).enemyCfg.Id));
                kills += Slash();
                return game.stateNow == GameState.End;
            }, 20f));
            // Slash counts an enemy only when its collider turns off during that call, so each of
            // the 12 is counted once.
            Assert.Equal(12, kills);
            Assert.Equal(new[] { 1, 2 }, ids.OrderBy(i => i));
            Assert.Empty(log.Errors);
        }

        [Fact]
        public void ABladeWearsAnEnemyDownAndItDropsACoinAndAtTimesABlade()
        {
            GameController game = StartLevel(1);
            Assert.True(TestGame.RunUntil(() => game.enemyList.Count > 0, 2f));
            var enemy = (Enemy)game.enemyList[0];
            // SendMessage calls the trigger handler directly with the hero's first blade, as a
            // physics contact would.
            enemy.SendMessage("OnTriggerStay2D", Blade());
            Engine.Step();
            // One contact takes the hero's atk off 100 hp.
            Assert.Equal((100 - Player.Instance.atk).ToString(), HpText(enemy));
            // While a blade touches it the enemy moves at 0.3; when the blade leaves, its speed
            // goes back to 1.5.
            Assert.Equal(0.3f, enemy.speed, 3);
            enemy.SendMessage("OnTriggerExit2D", Blade());
            Assert.Equal(1.5f, enemy.speed, 3);

            // One hit was already taken, so the steps left are 100/atk - 1; with atk 20 that is 80
            // hp left and 4 more steps.
            Assert.Equal(100 / Player.Instance.atk - 1, Kill(enemy));
            Assert.False(enemy.transform.Find("hp").gameObject.activeSelf);
            GameObject coin = GameObject.Find("Coin(Clone)");
            Assert.NotNull(coin);
            // The coin is not added when it drops; the count rises to 10 only once the coin object
            // is gone, within 1.5 s.
            Assert.Equal(0, GameForm.Instance.coin);
            Assert.True(TestGame.RunUntil(() => coin == null, 1.5f));
            Assert.Equal(10, GameForm.Instance.coin);

            // Kills until a blade pickup drops; a blade touching it adds one blade.
            GameObject pickup = null;
            // Blade drops come only at times, so the wait keeps slashing every living enemy until
            // a FallWeapen clone exists.
            Assert.True(TestGame.RunUntil(() => { Slash(); return (pickup = GameObject.Find("FallWeapen(Clone)")) != null; }, 10f));
            pickup.SendMessage("OnTriggerEnter2D", Blade());
            Assert.True(TestGame.RunUntil(() => pickup == null, 2f));
            // One pickup adds one blade, giving 7, and turns on Blade7 under Outer.
            Assert.Equal(7, Player.Instance.weapenNum);
            Assert.True(Player.Instance.transform.Find("Outer/Blade7").gameObject.activeSelf);
            // The sprite is set later, so the wait polls until Blade7's sprite is weapon1.
            Assert.True(TestGame.RunUntil(() => Player.Instance.transform.Find("Outer/Blade7").GetComponent<SpriteRenderer>().sprite?.name == "weapon1", 1f));

            // Nine at most.
            Player.Instance.weapenNum = 9;
            // This pickup is made straight from the controller's prefab; at 9 blades touching it
            // removes it and leaves the count at 9.
            pickup = Object.Instantiate(game.FallWeapen_Prefab);
            pickup.SendMessage("OnTriggerEnter2D", Blade());
            Assert.True(TestGame.RunUntil(() => pickup == null, 2f));
            Assert.Equal(9, Player.Instance.weapenNum);
            Assert.Empty(log.Errors);
        }

        [Fact]
        public void TheLastEnemyGoneWinsTheLevelAndGetCoinCreditsTheCoins()
        {
            GameController game = StartLevel(1);
            // The saved coins before the level, used to check what GetCoin adds.
            int coins = SettingUtility.GetUserCoin();
            // Slashing every frame clears the level; the message is reported if the win form has
            // not opened within 20 s.
            Assert.True(TestGame.RunUntil(() => { Slash(); return TestGame.IsOpen("GameWinForm"); }, 20f), "the win form never opened");
            // Winning moves the current level from 1 to 2.
            Assert.Equal(2, SettingUtility.GetLevelCurrent());
            // Half a second lets the win form fill in its texts.
            Engine.Run(0.5f);
            string screen = Engine.Screen();
            Assert.Contains("GameWinForm/Level  \"1\"", screen);
            // The form shows the level played, 1, and the 100 coins that GetCoin then adds to the
            // saved coins.
            Assert.Contains("GameWinForm/Coin  \"100\"", screen);

            TestGame.Click("GameWinForm/GetCoin");
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("MenuForm")));
            Assert.Equal(coins + 100, SettingUtility.GetUserCoin());
            Assert.Empty(log.Errors);
        }

        [Fact]
        public void ATouchOnTheHeroLosesWithACountdownRebornOrGetCoin()
        {
            GameController game = StartLevel(1);
            Collider2D hero = Player.Instance.GetComponent<Collider2D>();
            int coins = SettingUtility.GetUserCoin();
            // Two enemies are needed: one is killed for a coin, and another then touches the hero.
            Assert.True(TestGame.RunUntil(() => game.enemyList.Count >= 2, 2f));
            Kill((Enemy)game.enemyList[0]);
            // 1.2 s lets the dropped coin be counted, giving 10.
            Engine.Run(1.2f);
            Assert.Equal(10, GameForm.Instance.coin);

            // The first enemy whose collider is still on, so the one already killed is skipped.
            var enemy = (Enemy)game.enemyList.First(e => e.GetComponent<Collider2D>().enabled);
            enemy.SendMessage("OnTriggerEnter2D", hero);
            // An enemy touching the hero stops the game at once, before the lose form opens.
            Assert.Equal(GameState.Stop, game.stateNow);
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("GameLoseForm"), 1.5f));
            Assert.Contains("GameLoseForm/CountDown/Time  \"3\"", Engine.Screen());
            Engine.Run(1f);
            // One second later the count has gone from 3 to 2.
            Assert.Contains("GameLoseForm/CountDown/Time  \"2\"", Engine.Screen());

            // With no network the ad fails: no revival, the countdown goes on.
            TestGame.LoseNetwork();
            TestGame.Click("GameLoseForm/Reborn");
            Engine.Step();
            Assert.Equal(GameState.Stop, game.stateNow);
            Assert.True(TestGame.IsOpen("GameLoseForm"));
            // With the API pointed at the test server, the next Reborn click can complete its ad.
            GameEntry.BuiltinData.BuildInfo.ApiUrl = TestGame.Server.BaseUrl + "api/";

            TestGame.Click("GameLoseForm/Reborn");
            // A watched ad closes the lose form and brings the hero back with isWuDi set and the
            // game in Gaming.
            Assert.True(TestGame.RunUntil(() => !TestGame.IsOpen("GameLoseForm"), 5f));
            Assert.True(Player.Instance.isWuDi);
            Assert.Equal(GameState.Gaming, game.stateNow);
            enemy.SendMessage("OnTriggerEnter2D", hero);
            // While isWuDi is set, an enemy touch leaves the game in Gaming; the flag clears
            // within 2.1 s.
            Assert.Equal(GameState.Gaming, game.stateNow);
            Engine.Run(2.1f);
            Assert.False(Player.Instance.isWuDi);

            // A boss joint's touch.
            GameObject boss = Object.Instantiate(Engine.LoadView(AssetUtility.GetEntityAsset("Boss1")));
            // The boss prefab is loaded and instantiated on its own; a touch from its body3 joint
            // also stops the game.
            boss.transform.Find("body3").SendMessage("OnTriggerEnter2D", hero);
            Assert.Equal(GameState.Stop, game.stateNow);
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("GameLoseForm"), 1.5f));
            // After the 3.1 s countdown, Reborn is not shown, and game over shows the 10 coins
            // earned in the level.
            Engine.Run(3.1f);
            string screen = Engine.Screen();
            Assert.DoesNotContain("GameLoseForm/Reborn", screen);
            Assert.Contains("GameLoseForm/GameOver/Coin  \"10\"", screen);
            TestGame.Click("GameLoseForm/GameOver/GetCoin");
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("MenuForm")));
            // GetCoin adds exactly the 10 earned coins to the saved coins.
            Assert.Equal(coins + 10, SettingUtility.GetUserCoin());
            Assert.Empty(log.Errors);
        }

        [Fact]
        public void ABossLevelEndsWithTheBossJointByJoint()
        {
            GameController game = StartLevel(5);
            // Level 5 ends in a boss; enemies are slashed until the controller enters BossShow,
            // within 30 s.
            Assert.True(TestGame.RunUntil(() => { Slash(); return game.stateNow == GameState.BossShow; }, 30f));
            Assert.True(GameForm.Instance.warning.gameObject.activeSelf);
            Assert.True(TestGame.RunUntil(() => game.enemyList.Count == 1, 2f));
            Boss boss = Assert.IsType<Boss>(game.enemyList[0]);
            // The warning is shown while the boss comes in and is hidden once the boss is the only
            // entry in enemyList.
            Assert.False(GameForm.Instance.warning.gameObject.activeSelf);
            Assert.True(TestGame.RunUntil(() => GameForm.Instance.snakeBoss.gameObject.activeSelf, 6f));
            // The SnakeBoss panel appears within 6 s, and clicking it puts the game back into
            // Gaming.
            TestGame.Click("GameForm/SnakeBoss");
            Assert.Equal(GameState.Gaming, game.stateNow);

            // Blades reach every joint; only the targeted one takes hits.
            BossJoint[] joints = boss.transform.parent.GetComponentsInChildren<BossJoint>();
            var deaths = new List<string>();
            Assert.True(TestGame.RunUntil(() =>
            {
                // Only joints that are not destroyed (Unity null) and still have their collider on
                // are touched; a joint whose collider goes off after its contact is recorded as
                // dead.
                foreach (BossJoint joint in joints.Where(j => j != null && j.GetComponent<Collider2D>().enabled))
                {
                    joint.SendMessage("OnTriggerStay2D", Blade());
                    if (!joint.GetComponent<Collider2D>().enabled)
                        deaths.Add(joint.name);
                }
                return TestGame.IsOpen("GameWinForm");
            }, 60f), "the boss's death did not win the level");
            // Every live joint is touched each frame, yet the joints die in order from body6 down
            // to body1.
            Assert.Equal(new[] { "body6", "body5", "body4", "body3", "body2", "body1" }, deaths);
            // Unity's null check shows that the Boss object has been destroyed.
            Assert.True(boss == null);
            // Winning level 5 moves the current level to 6.
            Assert.Equal(6, SettingUtility.GetLevelCurrent());
            // The head waits at a still hero's last position.
            Assert.Empty(log.Errors);
        }

        [Fact]
        public void TheResultFormShowsScoreAndStarsAndChangesTheScene()
        {
            TestGame.StartToMenu();
            SettingUtility.SetLevelFighting(1); // fought before, so FightAg has a level to play again
            // The argument 1200,3 gives the score and the star count, and the stars are shown with
            // a × before them.
            GameEntry.UI.OpenUIForm(UIFormId.SurivalResultForm, "1200,3");
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("SurivalResultForm"), 1f));
            Engine.Step();
            string screen = Engine.Screen();
            Assert.Contains("SurivalResultForm/Score  \"1200\"", screen);
            Assert.Contains("SurivalResultForm/StarNum  \"×3\"", screen);
            TestGame.Click("SurivalResultForm/FightAg");
            // FightAg closes the form at once and loads the Game scene again, which is entered
            // through the fixture.
            Assert.False(TestGame.IsOpen("SurivalResultForm"));
            EnterGameScene();

            GameEntry.UI.OpenUIForm(UIFormId.SurivalResultForm, "1200,3");
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("SurivalResultForm"), 1f));
            // Back, on a form opened the same way, returns to the menu.
            TestGame.Click("SurivalResultForm/Back");
            Assert.True(TestGame.RunUntil(() => TestGame.IsOpen("MenuForm")));
            Assert.Empty(log.Errors);
        }

        // Starts a level from the menu as the program does, with the fixture standing in for the Game scene.
        private static GameController StartLevel(int level)
        {
            TestGame.StartToMenu();
            // Sets the level that the start button will play.
            SettingUtility.SetLevelCurrent(level);
            TestGame.Click("MenuForm/Bottom/StartButton");
            return EnterGameScene();
        }

        private static GameController EnterGameScene()
        {
            // Waits for the Game scene to finish loading, then puts the fixture's objects in place
            // of its contents. The wait ends when the controller exists and is in Gaming.
            Assert.True(TestGame.RunUntil(() => GameEntry.Scene.GetLoadedSceneAssetNames().Contains(AssetUtility.GetSceneAsset("Game"))), "the Game scene never came");
            Object.Instantiate(Engine.LoadView("tests/Game.Tests/GameScene.json"));
            Assert.True(TestGame.RunUntil(() => GameController.Instance != null && GameController.Instance.stateNow == GameState.Gaming));
            return GameController.Instance;
        }

        private static Collider2D Blade()
        {
            // The collider of Blade1 under Outer is used as the blade for every contact sent by
            // hand.
            return Player.Instance.transform.Find("Outer/Blade1").GetComponent<Collider2D>();
        }

        private static string HpText(Enemy enemy)
        {
            return enemy.transform.Find("hp").GetComponent<TextMesh>().text;
        }

        // A blade's contact on the enemy each physics step until its collider goes off; returns the steps.
        private static int Kill(Enemy enemy)
        {
            int steps = 0;
            // Each pass sends one contact and then runs a step; the loop ends when the collider
            // turns off. With 100 hp and atk 25, a fresh enemy takes 4 steps.
            for (; enemy.GetComponent<Collider2D>().enabled; steps++)
            {
                enemy.SendMessage("OnTriggerStay2D", Blade());
                Engine.Step();
            }
            return steps;
        }

        // One step of blade contact on every live enemy; returns the kills.
        private static int Slash()
        {
            int kills = 0;
            // The loop runs over a copy made by ToArray, so enemyList can change without upsetting
            // the loop.
            foreach (PlayerBase e in GameController.Instance.enemyList.ToArray())
            {
                var collider = e.GetComponent<Collider2D>();
                // Only Enemy instances are hit, so a Boss in the list is left alone; dead enemies,
                // with their collider off, are skipped.
                if (e is Enemy && collider.enabled)
                {
                    e.SendMessage("OnTriggerStay2D", Blade());
                    // An enemy whose collider went off during this contact counts as one kill.
                    kills += collider.enabled ? 0 : 1;
                }
            }
            return kills;
        }
    }
}
