// The start: from launch through the version check, resources and tables to the main menu, and where a bad server stops it.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using FenriNex;
using LitJson;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void LaunchReachesTheMainMenu()
        {
            TestGame.StartToMenu();
            Assert.IsType<ProcedureMenu>(GameEntry.Procedure.CurrentProcedure);
            Assert.Contains("UI/Default/MenuForm", Engine.Screen());
        }

        [Fact]
        public void OnlyTheFirstLaunchUpdatesTheVersionList()
        {
            using (var log = new LogRecorder())
            {
                TestGame.StartToMenu();
                // LogRecorder collects every logged line while the start runs.
                Assert.Contains(log.Lines, l => l.StartsWith("Update version list"));
            }

            // Same data folder: the kept version list is current, so the chain goes straight on.
            using (var log = new LogRecorder())
            {
                // The kept data folder makes the second start skip the list download.
                TestGame.StartToMenu(newInstall: false);
                Assert.Contains(log.Lines, l => l.StartsWith("Latest game version is"));
                Assert.DoesNotContain(log.Lines, l => l.StartsWith("Update version list"));
            }
        }

        [Fact]
        public void ABadServerStopsTheStartAtUpdateAppForm()
        {
            using (var fake = new FakeServer())
            {
                // No server on the port: the version request fails.
                TestGame.Launch("http://127.0.0.1:" + TestGame.FreePort() + "/api/");
                // A refused connection stops the chain in the version check, with no store button.
                AssertStoppedWith("网络连接失败", typeof(ProcedureCheckVersion), storeButton: false);

                // A reply signed with another key: the player is sent to the store.
                fake.Reply = Signed(VersionInfo("1.0.0", false, fake.BaseUrl), "another key");
                TestGame.Launch(fake.BaseUrl + "api/");
                // The signature check fails and the store button is shown.
                AssertStoppedWith("游戏已更新，\\n前往正规渠道下载", typeof(ProcedureCheckVersion), storeButton: true);

                // A newer version that must be installed: the form shows the store button.
                fake.Reply = Signed(VersionInfo("2.0.0", true, fake.BaseUrl), "<VERSION_SIGN_KEY>");
                TestGame.Launch(fake.BaseUrl + "api/");
                // The forced update shows an empty message with the store button.
                AssertStoppedWith("", typeof(ProcedureCheckVersion), storeButton: true);

                // A good reply, but the version list cannot be downloaded (the fake answers 404).
                fake.Reply = Signed(VersionInfo("1.0.0", false, fake.BaseUrl), "<VERSION_SIGN_KEY>");
                TestGame.Launch(fake.BaseUrl + "api/");
                // This time the chain gets past the version check and stops in the update
                // procedure.
                AssertStoppedWith("网络连接失败", typeof(ProcedureUpdateVersion), storeButton: false);
            }
        }

        private static void AssertStoppedWith(string message, Type procedure, bool storeButton)
        {
            // The screen lists a text as path, two spaces and the quoted text, the same form
            // MenuTests.Line reads.
            string shown = "UpdateAppForm(Clone)/Message  \"" + message + "\"";
            Assert.True(TestGame.RunUntil(() => Engine.Screen().Contains(shown), 3f), "not shown: " + shown);
            // Two more seconds show that the chain stays stopped and does not reach the menu
            // later.
            Engine.Run(2f);
            string screen = Engine.Screen();
            // The store button must be present exactly when storeButton is true.
            Assert.Equal(storeButton, screen.Contains("UpdateAppForm(Clone)/UpdateButton"));
            Assert.DoesNotContain("MenuForm", screen);
            Assert.IsType(procedure, GameEntry.Procedure.CurrentProcedure);
        }

        private static string VersionInfo(string latest, bool force, string baseUrl)
        {
            var info = new JsonData();
            info["ForceUpdateGame"] = force;
            info["ForceUpdateGameType"] = 0;
            info["ForceUpdateGameUri"] = "https://example.com/store";
            info["LatestGameVersion"] = latest;
            info["InternalResourceVersion"] = 1;
            info["UpdatePrefixUri"] = baseUrl + "res";
            info["VersionListLength"] = 10;
            info["VersionListHashCode"] = 1;
            info["VersionListCompressedLength"] = 10;
            info["VersionListCompressedHashCode"] = 1;
            var model = new JsonData();
            // ClientVersionInfo is stored as a JSON string inside ModelObject, so the reply nests
            // one encoded JSON text within another.
            model["ClientVersionInfo"] = info.ToJson();
            var reply = new JsonData();
            reply["Result"] = 0;
            reply["ModelObject"] = model;
            return reply.ToJson();
        }

        private static string Signed(string json, string key)
        {
            string time = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
            // The reply starts with the 32-character MD5 of json + time + key, followed by the
            // Unix time in seconds and then the JSON, so a reader must split it in that order.
            return Utils.Md5(json + time + key) + time + json;
        }

        /// <summary>Answers every POST with Reply, anything else with 404.</summary>
        private sealed class FakeServer : IDisposable
        {
            private readonly HttpListener m_Listener = new HttpListener();
            /// <summary>
            /// The port was found free just before and is then bound by the listener.
            /// </summary>
            public readonly string BaseUrl = "http://127.0.0.1:" + TestGame.FreePort() + "/";
            /// <summary>
            /// It is volatile because the background loop reads it while the test thread replaces
            /// it between launches.
            /// </summary>
            public volatile string Reply = "";

            public FakeServer()
            {
                m_Listener.Prefixes.Add(BaseUrl);
                m_Listener.Start();
                Task.Run(async () =>
                {
                    while (m_Listener.IsListening)
                    {
                        HttpListenerContext context;
                        // Closing the listener in Dispose makes the pending wait throw, and the
                        // catch ends the loop.
                        try { context = await m_Listener.GetContextAsync(); } catch (Exception) { return; }
                        // Reply is read per request, so each launch gets whatever was set just
                        // before it.
                        byte[] data = Encoding.UTF8.GetBytes(Reply);
                        context.Response.StatusCode = context.Request.HttpMethod == "POST" ? 200 : 404;
                        if (context.Request.HttpMethod == "POST")
                        {
                            context.Response.OutputStream.Write(data, 0, data.Length);
                        }
                        // Close sends the response, including an empty 404 body.
                        context.Response.Close();
                    }
                });
            }

            public void Dispose()
            {
                m_Listener.Close();
            }
        }
    }
}
