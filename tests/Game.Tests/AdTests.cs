// Ads and analytics: reward video and banner through the server's reply and the SDK stand-ins, the failure toast, analytics events.
using System;
using FenriNex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdTests : IDisposable
    {
        /// <summary>
        /// Records the log lines for one test; xUnit makes a new instance for each test, so every
        /// test starts with an empty record, and Dispose releases it.
        /// </summary>
        private readonly LogRecorder log = new LogRecorder();

        public void Dispose()
        {
            log.Dispose();
        }

        [Fact]
        public void ReceiveAddsTwentyStaminaAfterTheRewardVideo()
        {
            TestGame.StartToMenu();
            // Starting at 30 lets a reward of 20 end at 50, which is still under the 60 shown on
            // the stamina label.
            SettingUtility.SetUserPhysical(30);
            TestGame.Click("MenuForm/Top/StaminaButton");
            // With no network the ad fails: no stamina, the panel stays.
            TestGame.LoseNetwork();
            TestGame.Click("MenuForm/ReceivePhysical/ReceiveButton");
            // One frame lets the failed request finish, so the stamina must still read 30 and the
            // receive button must still be on screen.
            Engine.Step();
            Assert.Equal(30, SettingUtility.GetUserPhysical());
            Assert.Contains("MenuForm/ReceivePhysical/ReceiveButton", Engine.Screen());

            // Pointing the API address at the test server's api path lets the next click's request
            // reach the server.
            GameEntry.BuiltinData.BuildInfo.ApiUrl = TestGame.Server.BaseUrl + "api/";
            TestGame.Click("MenuForm/ReceivePhysical/ReceiveButton");

            // 30 + 20 = 50; the wait allows up to 2 seconds for the reward to be added.
            Assert.True(TestGame.RunUntil(() => SettingUtility.GetUserPhysical() == 50, 2f));
            // The video that was shown must carry the ad id csj-reward1 together with the current
            // user's id.
            Assert.Contains("[CSJ] reward video shown csj-reward1 user " + Globe.UserId, log.Lines);
            string screen = Engine.Screen();
            Assert.Contains("UI/Default/MenuForm/Top/Stamina  \"50/ 60\"", screen);
            // After the reward, nothing under the ReceivePhysical panel is listed, so the panel
            // has closed.
            Assert.DoesNotContain("MenuForm/ReceivePhysical/", screen);
        }

        [Fact]
        public void AnAdTheServerDoesNotKnowShowsTheFailureToast()
        {
            TestGame.StartToMenu();
            bool? rewarded = null;
            // The server has no entry for the name unknown. The nullable bool lets the wait tell a
            // callback not yet made apart from a callback reporting false.
            new AdRewardVideo().LoadAndPlay(Globe.UserId, "unknown", ok => rewarded = ok);

            Assert.True(TestGame.RunUntil(() => rewarded.HasValue, 2f));
            Assert.False(rewarded.Value);
            Assert.Contains("\"视频获取失败，请稍后再试\"", Engine.Screen());
            // No video line from either log prefix may appear, so nothing was shown before the
            // failure.
            Assert.DoesNotContain(log.Lines, l => l.StartsWith("[CSJ]") || l.StartsWith("[GDT] reward"));

            // A request that fails (no network) ends the same way.
            rewarded = null;
            TestGame.LoseNetwork();
            // rewarded was set back to null first, so this wait sees only the second callback.
            new AdRewardVideo().LoadAndPlay(Globe.UserId, "reward1", ok => rewarded = ok);
            Assert.True(TestGame.RunUntil(() => rewarded.HasValue, 2f));
            Assert.False(rewarded.Value);
        }

        [Fact]
        public void ABannerIsShownAtTheServersSizeThenClosed()
        {
            TestGame.StartToMenu();
            // AdBanner is a component, so it goes on a new GameObject; the step lets its start-up
            // run before the banner loads.
            AdBanner banner = new GameObject("Banner").AddComponent<AdBanner>();
            banner.AdName = "banner1";
            Engine.Step();

            banner.LoadAndShowBanner();
            // 600x90 is the size used for banner1; the wait ends as soon as that shown line is
            // logged.
            Assert.True(TestGame.RunUntil(() => log.Lines.Contains("[CSJ] banner shown csj-banner1 600x90"), 2f));
            banner.CloseBannerAdView();
            // Closing is logged with no frame run in between, so no wait is needed.
            Assert.Contains("[CSJ] banner closed csj-banner1", log.Lines);
        }

        [Fact]
        public void PagesLevelsAndPausesReachTheAnalytics()
        {
            TestGame.StartToMenu();
            // Reaching the menu has already logged the Menu page begin.
            Assert.Contains("[Umeng] PageBegin Menu", log.Lines);

            DataLog.Instance.StartLevel(3);
            // StartLevel(3) is reported under the name level3.
            Assert.Contains("[Umeng] StartLevel level3", log.Lines);

            Engine.SetPause(true);
            Engine.SetPause(false);
            // FindAll keeps only the lines starting with on, in order, so one pause and one resume
            // give exactly these two.
            Assert.Equal(new[] { "[Umeng] onPause", "[Umeng] onResume" }, log.Lines.FindAll(l => l.StartsWith("[Umeng] on")));
        }
    }
}
