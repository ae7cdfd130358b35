/*
 * Holds the ad SDK startup call and the two provider tags that AdBanner and AdRewardVideo compare
 * against the server's AdBoss field.
 */
using GameFramework.Event;
using LitJson;
using System.Security.Cryptography;
using Tencent.GDT;
using UnityEngine;
using UnityEngine.Networking;

namespace FenriNex
{
    public static class AdManager
    {
        /// <summary>
        /// Initializes the Tencent GDT SDK with its app id.
        /// </summary>
        public static void initAd()
        {
            // 广告初始化。
            GDTSDKManager.Init("YOUR_GDT_APP_ID");
        }
        public const string ADBOSS_YLH = "ylh";
        public const string ADBOSS_CSJ = "csj";
    }
}
