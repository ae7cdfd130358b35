// The start: from launch through the version check, resources and tables to the main menu.
using FenriNex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchReachesTheMainMenu()
        {
            MenuForm menu = TestGame.StartToMenu();
            Assert.IsType<ProcedureMenu>(GameEntry.Procedure.CurrentProcedure);
            Assert.Contains("UI/Default/MenuForm", Engine.Screen());
        }
    }
}
