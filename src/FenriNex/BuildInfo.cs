using UnityEngine;

namespace FenriNex
{
    /// <summary>
    /// Plain holder of read/write properties with no initial values, so any field never set stays
    /// null or 0.
    /// </summary>
    [System.Serializable]
    public class BuildInfo
    {
        /// <summary>
        /// 游戏版本号
        /// </summary>
        public string GameVersion { get; set; }

        /// <summary>
        /// 内部游戏版本号
        /// </summary>
        public int InternalGameVersion { get; set; }

        /// <summary>
        /// API服务器
        /// </summary>
        public string ApiUrl { get; set; }

        /// <summary>
        /// windowsApp地址
        /// </summary>
        public string WindowsAppUrl { get; set; }

        /// <summary>
        /// MacOSApp地址
        /// </summary>
        public string MacOSAppUrl { get; set; }

        /// <summary>
        /// ios地址
        /// </summary>
        public string IOSAppUrl { get; set; }

        /// <summary>
        /// android地址
        /// </summary>
        public string AndroidAppUrl { get; set; }

        /// <summary>
        /// 友盟AppKey
        /// </summary>
        public string UmentAppKey { get; set; }
    }
}
