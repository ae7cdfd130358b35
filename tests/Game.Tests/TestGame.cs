// Starts the game for a test as the host does: a fresh engine and data folder, the server stand-in, the launcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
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
        /// Launches the game against that server address, on a new install or on the data folder kept from before.
        /// </summary>
        public static void Launch(string apiUrl, bool newInstall = true)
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
            GameEntry.BuiltinData.BuildInfo.ApiUrl = apiUrl;
        }

        /// <summary>
        /// Launches the game and runs it until the main menu is open.
        /// </summary>
        public static MenuForm StartToMenu(bool newInstall = true)
        {
            Launch(Server.BaseUrl + "api/", newInstall);
            Assert.True(RunUntil(() => IsOpen("MenuForm") && MenuForm.Instance != null), "the menu never opened");
            Engine.Step();
            return MenuForm.Instance;
        }

        /// <summary>
        /// A loopback port where nothing listens.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Points the running game's server address at such a port, as with no network.
        /// </summary>
        public static void LoseNetwork()
        {
            GameEntry.BuiltinData.BuildInfo.ApiUrl = "http://127.0.0.1:" + FreePort() + "/api/";
        }

        /// <summary>
        /// Whether the UI form of that name is open.
        /// </summary>
        public static bool IsOpen(string formName)
        {
            return GameEntry.UI.HasUIForm(AssetUtility.GetUIFormAsset(formName));
        }

        /// <summary>
        /// A camera tagged MainCamera at that position.
        /// </summary>
        public static Camera MainCamera(Vector3 position)
        {
            Camera camera = new GameObject("Camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            camera.transform.position = position;
            return camera;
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

        /// <summary>
        /// Presses the button at that path under "UI/Default/", then steps a frame.
        /// </summary>
        public static void Click(string path)
        {
            Assert.True(Engine.Click("UI/Default/" + path), path);
            Engine.Step();
        }
    }

    /// <summary>
    /// Records what is logged while it lives: every line, and the error and exception lines apart.
    /// </summary>
    public sealed class LogRecorder : IDisposable
    {
        public readonly List<string> Lines = new List<string>();
        public readonly List<string> Errors = new List<string>();

        public LogRecorder()
        {
            Application.logMessageReceived += Listen;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Listen;
        }

        private void Listen(string line, string stackTrace, LogType type)
        {
            Lines.Add(line);
            if (type == LogType.Error || type == LogType.Exception)
            {
                Errors.Add(line);
            }
        }
    }
}
