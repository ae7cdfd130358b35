// Stand-in for the Umeng analytics SDK: each call is written to the log as "[Umeng] <call> <argument>".
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void onPause()
        {
            Report("onPause", null);
        }

        public static void onResume()
        {
            Report("onResume", null);
        }

        public static void onKillProcess()
        {
            Report("onKillProcess", null);
        }

        public static void StartLevel(string level)
        {
            Report("StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            Report("FinishLevel", level);
        }

        public static void FailLevel(string level)
        {
            Report("FailLevel", level);
        }

        public static void PageBegin(string pageName)
        {
            Report("PageBegin", pageName);
        }

        public static void PageEnd(string pageName)
        {
            Report("PageEnd", pageName);
        }

        static void Report(string call, string argument)
        {
            Debug.Log("[Umeng] " + call + (argument == null ? "" : " " + argument));
        }
    }
}
