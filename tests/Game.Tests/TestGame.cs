// Starts the game for a test as the host does: a fresh engine and data folder, the server stand-in, the launcher.
using System;
using System.IO;
using FenriNex;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class TestGame
    {
        private static ApiServer server;

        /// <summary>
        /// The server stand-in, on a free loopback port, once for the whole run.
        /// </summary>
        public static ApiServer Server
        {
            get
            {
                if (server == null)
                {
                    server = new ApiServer(0);
                    server.Start();
                }
                return server;
            }
        }

        /// <summary>
        /// A fresh engine and an empty data folder of its own, as on a new install.
        /// </summary>
        public static string NewInstall()
        {
            string dataDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dataDir);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
            Engine.Reset();
            return dataDir;
        }

        /// <summary>
        /// Launches the game and runs it until the main menu is open.
        /// </summary>
        public static MenuForm StartToMenu(bool newInstall = true)
        {
            if (newInstall)
            {
                NewInstall();
            }
            else
            {
                Engine.Reset();
            }
            UnityEngine.Object.Instantiate(Engine.LoadView("Assets/GameMain/Launcher.prefab"));
            // The launcher has read BuildInfo; its first request goes out on the next frame.
            GameEntry.BuiltinData.BuildInfo.ApiUrl = Server.BaseUrl + "api/";
            Assert.True(RunUntil(() => GameEntry.UI.HasUIForm("Assets/GameMain/UI/UIForms/MenuForm.prefab") && MenuForm.Instance != null), "the menu never opened");
            Engine.Step();
            return MenuForm.Instance;
        }

        /// <summary>
        /// Steps frames until the condition holds or the simulated time runs out.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
        {
            for (float t = 0; t < maxSeconds; t += Engine.FrameStep)
            {
                if (condition())
                {
                    return true;
                }
                Engine.Step();
            }
            return condition();
        }

        public static bool Click(string path)
        {
            bool pressed = Engine.Click(path);
            Engine.Step();
            return pressed;
        }
    }
}
