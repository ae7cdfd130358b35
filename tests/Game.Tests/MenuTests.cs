// The main menu through MenuForm as the game opens it: texts, badges, upgrades, sign-in, level map, entering a game, sprites.
using System;
using System.Linq;
using FenriNex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test starts its own game through TestGame and reads the menu as text lines from
    /// Engine.Screen, so a check passes or fails on what is drawn rather than on component state;
    /// only the sprite test looks at a component.
    /// </summary>
    public class MenuTests
    {
        // What Engine.Screen prints after "UI/Default/<path>": "" for a plain object, "\"text\"", "[button]",
        // "[button off]"; null when it is not on screen.
        private static string Line(string path)
        {
            string full = "UI/Default/" + path;
            foreach (string line in Engine.Screen().Split('\n'))
            {
                // The path must match whole or be followed by two spaces. So asking for
                // "MenuForm/Top/Stamina" does not pick up the "MenuForm/Top/StaminaTime" line,
                // which has no two spaces right after that prefix.
                if (line == full || line.StartsWith(full + "  "))
                {
                    // Trim drops the two-space separator, leaving "" for a plain object or a
                    // quoted text such as "\"56/ 60\"".
                    return line.Substring(full.Length).Trim();
                }
            }
            // Callers test for this null with Assert.Null to prove that something is hidden.
            return null;
        }

        private static string Text(string path)
        {
            // The null from Line passes through, so the text of a hidden object is null. Trim('"')
            // strips every leading and trailing quote, so a text that itself starts or ends with a
            // quote would lose it as well.
            return Line(path)?.Trim('"');
        }

        // A first start, then settings saved as a past session would leave them, then the game opened again.
        private static void StartAgainAfter(Action saved)
        {
            // The first start makes the empty data folder. The settings can only be written after
            // it, or NewInstall would have nothing of them to keep.
            TestGame.StartToMenu();
            saved();
            // The same data folder is reused here with only the engine reset, so the menu is built
            // from the settings written just before.
            TestGame.StartToMenu(newInstall: false);
        }

        [Fact]
        public void MenuShowsCoinsStaminaLevelsBadgesAndSignPoint()
        {
            // A new install shows full stamina with no countdown, the sign-in red point because
            // nothing was signed yet, and no fourth level label.
            TestGame.StartToMenu();
            Assert.Equal("60/ 60", Text("MenuForm/Top/Stamina"));
            Assert.Null(Line("MenuForm/Top/StaminaTime"));
            Assert.Equal("", Line("MenuForm/Top/SignButton/RedPoint"));
            Assert.Null(Line("MenuForm/Levels/L4"));

            StartAgainAfter(() =>
            {
                SettingUtility.SetUserCoin(150);
                SettingUtility.SetUserPhysical(50);
                SettingUtility.SetLevelCurrent(3);
                SettingUtility.SetPlayerLevel(1, 2);
                // Marking today as signed is what takes the red point away.
                SettingUtility.SetSignLastDay(DateTime.Now.ToString());
                // The next point was due 630 s ago: that point, 5 more and 30 s of the next earned while closed.
                TimeManager.Main.timeunit = DateTime.Now.AddSeconds(-630);
            });
            Assert.Equal("150", Text("MenuForm/Top/Coin"));
            Assert.Equal("56/ 60", Text("MenuForm/Top/Stamina"));
            // 630 s of points (1 due at once, 5 more, then 30 s of the next) implies one point
            // every 120 s, which leaves 90 s on the timer. The range takes off a few seconds for
            // the frames run during start.
            Assert.InRange(TimeSpan.ParseExact(Text("MenuForm/Top/StaminaTime"), @"mm\:ss", null).TotalSeconds, 85, 90);
            // The labels count down: L1 shows 5 and L5 shows 1.
            Assert.Equal(new[] { "5", "4", "3", "2", "1" }, new[] { 1, 2, 3, 4, 5 }.Select(i => Text("MenuForm/Levels/L" + i + "/Text")));
            // The knife upgrade costs 100 at level 1, so 150 coins are enough and its badge shows.
            // The hero badge stays off with the hero level saved above.
            Assert.NotNull(Line("MenuForm/Knife/Button/CanUp"));
            Assert.Null(Line("MenuForm/PlayerLvUp/Button/CanUp"));
            Assert.Null(Line("MenuForm/Top/SignButton/RedPoint"));
        }

        [Fact]
        public void WeaponUpgradeTakesItsCostOrShowsTheToast()
        {
            TestGame.StartToMenu();
            // A new install has 0 coins, below the 100 the first knife upgrade costs.
            TestGame.Click("MenuForm/Knife/Button");
            TestGame.Click("MenuForm/Knife/Panel/UpgradeButton");
            Assert.Contains("\"金币不足\"", Engine.Screen());
            // A refused upgrade leaves both the level and the coins as they were.
            Assert.Equal(1, SettingUtility.GetWeapenLevel());
            Assert.Equal(0, SettingUtility.GetUserCoin());

            SettingUtility.SetUserCoin(120);
            TestGame.Click("MenuForm/Knife/Panel/UpgradeButton");
            Assert.Equal(2, SettingUtility.GetWeapenLevel());
            // 120 - 100 = 20.
            Assert.Equal(20, SettingUtility.GetUserCoin());
            // The panel refreshes at once to the new level, the attack for level 2 and the next
            // cost of 150.
            Assert.Equal(new[] { "lv:2", "6", "150" }, new[] { "Level", "Attack", "UpgradeButton/Cost" }.Select(p => Text("MenuForm/Knife/Panel/" + p)));
        }

        [Fact]
        public void HeroUpgradeRaisesOnlyTheEquippedHero()
        {
            TestGame.StartToMenu();
            SettingUtility.SetPlayerLevel(2, 1);
            SettingUtility.SetUserCoin(150);
            TestGame.Click("MenuForm/PlayerLvUp/Button");
            TestGame.Click("MenuForm/PlayerLvUp/Panel/UpgradeButton");
            // Only hero 1 goes up, although a level was also saved for hero 2 before the upgrade.
            Assert.Equal(2, SettingUtility.GetPlayerLevel_Learned(1));
            Assert.Equal(1, SettingUtility.GetPlayerLevel_Learned(2));
            // 150 - 100 = 50. The next cost of 200 is more than the 50 left, so the second press
            // is refused.
            Assert.Equal(50, SettingUtility.GetUserCoin());
            Assert.Equal(new[] { "Lv:2", "Lv:1", "12", "200" }, new[] { "Heroes/Hero1/Level", "Heroes/Hero2/Level", "Attack", "UpgradeButton/Cost" }.Select(p => Text("MenuForm/PlayerLvUp/Panel/" + p)));

            TestGame.Click("MenuForm/PlayerLvUp/Panel/UpgradeButton");
            Assert.Contains("\"金币不足\"", Engine.Screen());
            Assert.Equal(2, SettingUtility.GetPlayerLevel_Learned(1));
            Assert.Equal(50, SettingUtility.GetUserCoin());
        }

        [Fact]
        public void SignInGivesTheDaysCardOnceADay()
        {
            TestGame.StartToMenu();
            // Two days are already signed, so day 2 shows its got mark and day 3 is the one with a
            // button.
            SettingUtility.SetSignIndex(2);
            TestGame.Click("MenuForm/Top/SignButton");
            Assert.Equal("", Line("MenuForm/Sign/Day2/get"));
            // The Player/Middle object is absent until the card is taken.
            Assert.Null(Line("MenuForm/Player/Middle"));
            TestGame.Click("MenuForm/Sign/Day3/Button");
            // Day 3 of the Sign table: 300 coins, 20 stamina, 2 rings.
            Assert.Equal(300, SettingUtility.GetUserCoin());
            // 60 + 20 = 80: the gift goes above the 60 that regained points stop at.
            Assert.Equal(80, SettingUtility.GetUserPhysical());
            Assert.Equal(2, SettingUtility.GetUserWeapenTurns());
            Assert.Equal("", Line("MenuForm/Player/Middle"));
            Assert.Equal("", Line("MenuForm/Sign/Day3/get"));
            Assert.Null(Line("MenuForm/Top/SignButton/RedPoint"));

            TestGame.Click("MenuForm/Sign/CloseButton");
            TestGame.Click("MenuForm/Top/SignButton");
            // After one sign-in neither today's button nor the next day's is offered again, and
            // the coins do not grow.
            Assert.Null(Line("MenuForm/Sign/Day3/Button"));
            Assert.Null(Line("MenuForm/Sign/Day4/Button"));
            Assert.Equal(300, SettingUtility.GetUserCoin());
        }

        [Fact]
        public void LevelMapOpensEarlierLevelsAndEntersTheChosenOneOnce()
        {
            // Saving current level 3 before the restart lets the map be built from it on opening.
            StartAgainAfter(() => SettingUtility.SetLevelCurrent(3));
            TestGame.Click("MenuForm/Levels/MapButton");
            // 0.3 s of frames lets the map finish opening before it is read.
            Engine.Run(0.3f);
            Assert.Equal("[button]", Line("MenuForm/LevelMap/Content/Level2/Button"));
            Assert.Null(Line("MenuForm/LevelMap/Content/Level2/Lock"));
            Assert.Equal("", Line("MenuForm/LevelMap/Content/Level3/Current"));
            Assert.Equal("[button]", Line("MenuForm/LevelMap/Content/Level3/Button"));
            // Levels past the current one show a lock and have no button.
            Assert.Equal("", Line("MenuForm/LevelMap/Content/Level4/Lock"));
            Assert.Null(Line("MenuForm/LevelMap/Content/Level4/Button"));

            // The map was filled twice (Start, MapButton): the level is still entered once.
            TestGame.Click("MenuForm/LevelMap/Content/Level2/Button");
            Assert.True(TestGame.RunUntil(() => Text("GameForm/Top/Level") == "2"));
            Assert.Equal(2, SettingUtility.GetLevelFighting());
            // 60 - 4 = 56 shows the entry cost was taken once; taking it twice would give 52.
            Assert.Equal(56, SettingUtility.GetUserPhysical());
        }

        [Fact]
        public void StartCostsFourStaminaThenChangesToTheGame()
        {
            TestGame.StartToMenu();
            TestGame.Click("MenuForm/Bottom/StartButton");
            // The button is switched off after the first press, so a second press cannot charge
            // again during the change.
            Assert.Equal("[button off]", Line("MenuForm/Bottom/StartButton"));
            // The 4 stamina is taken at the press, while the menu procedure is still running.
            Assert.Equal(56, SettingUtility.GetUserPhysical());
            Assert.IsType<ProcedureMenu>(GameEntry.Procedure.CurrentProcedure);
            Assert.True(TestGame.RunUntil(() => GameEntry.Procedure.CurrentProcedure is ProcedureGame));
            // Still 56 after the change to the game, so nothing more is taken on arrival.
            Assert.Equal(56, SettingUtility.GetUserPhysical());

            // 3 is below the cost of 4.
            StartAgainAfter(() => SettingUtility.SetUserPhysical(3));
            TestGame.Click("MenuForm/Bottom/StartButton");
            Engine.Run(2f);
            // With too little stamina the ReceivePhysical form opens, nothing is taken and the
            // menu stays.
            Assert.NotNull(Line("MenuForm/ReceivePhysical"));
            Assert.Equal(3, SettingUtility.GetUserPhysical());
            Assert.IsType<ProcedureMenu>(GameEntry.Procedure.CurrentProcedure);
        }

        [Fact]
        public void RingsShowTheSavedWeaponsSprite()
        {
            // A saved weapon level of 3 shows the sprite named weapon2 on the ring blade.
            StartAgainAfter(() => SettingUtility.SetWeapenLevel(3));
            Assert.Equal("weapon2", GameObject.Find("UI/Default/MenuForm/Player/Outer/Blade1").GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void StaminaPointsStopAtSixty()
        {
            TestGame.StartToMenu();
            SettingUtility.SetUserPhysical(59);
            // Putting the next point due 1 s in the past makes it fall due on the next frames.
            TimeManager.Main.timeunit = DateTime.Now.AddSeconds(-1);
            Engine.Run(0.1f);
            Assert.Equal(60, SettingUtility.GetUserPhysical());
            // At 60 the countdown is hidden.
            Assert.Null(Line("MenuForm/Top/StaminaTime"));
            TimeManager.Main.timeunit = DateTime.Now.AddSeconds(-1);
            Engine.Run(0.1f);
            // A second due point does not take stamina past 60.
            Assert.Equal(60, SettingUtility.GetUserPhysical());

            // Points earned while closed stop there too; stamina already above is kept.
            StartAgainAfter(() => { SettingUtility.SetUserPhysical(50); TimeManager.Main.timeunit = DateTime.Now.AddHours(-3); });
            // 3 hours at one point per 120 s would be 90 points, but 50 only rises to 60.
            Assert.Equal(60, SettingUtility.GetUserPhysical());
            StartAgainAfter(() => { SettingUtility.SetUserPhysical(80); TimeManager.Main.timeunit = DateTime.Now.AddHours(-3); });
            // Stamina already above 60 is neither cut nor raised.
            Assert.Equal(80, SettingUtility.GetUserPhysical());
        }
    }
}
