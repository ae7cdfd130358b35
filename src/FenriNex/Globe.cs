/*
 * Holds game-wide constants and tuning values as static fields, plus lazily cached values taken
 * from settings, network interfaces, the main camera and the config. UserId, IP, WorldWidth,
 * WorldHeight and PlayerScale each compute on first read and keep the result in a private static
 * field. An empty or zero cached value counts as not yet computed, so the work repeats until a
 * real value is found. PlayerSizeX and PlayerSizeY are derived from PlayerScale.
 */
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;
using GameFramework.Resource;
using GameFramework.ObjectPool;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    public static class Globe
    {

        //BOSS的ID 保存
        public static int BossId = 0;

        private static string m_UserId;
        /// <summary>
        /// Zero means not yet measured; GetWorldScreenSize fills this and m_WorldHeight together.
        /// </summary>
        private static float m_WorldWidth = 0f;
        private static float m_WorldHeight = 0f;
        //镜头width 13.66f
        public static float GameBg_Width = 13.66f;
        //卡牌镜头表现占比
        public static float CameraSize = 5.68f;
        private static string _ip;
        public static string DeviceString;

        /// <summary>
        /// Zero means not yet read from the config.
        /// </summary>
        private static float m_PlayerScale = 0;
        //玩家攻击距离
        public static float DistancePlayerAttack = 3.2f;
        //敌人攻击距离
        public static float DistanceEnemyAttack = 0.6f;
        //动画攻击距离
        public static float DistanceAnimAttack = 0.6f;
        //底
        public static float posY_Floor = -0.45f;
        //头像高度 现在所有角色统一高度一样
        public static float PlayerHeadSizeH = 1.8f;//怪物Scale=1
        //空中停留
        public static float StayAirTime = 0.5f;
        


        /// <summary>
        /// 画布，Width
        /// </summary>
        public const int CanvasWidth = 640;
        /// <summary>
        /// 画布，Height
        /// </summary>
        public const int CanvasHeight = 1136;
        /// <summary>
        /// 设备UserId
        /// </summary>
        public static string UserId
        {
            get
            {
                // Lookup order is the in-memory cache, then the saved setting, then the device's
                // unique identifier. That identifier is saved so the same id comes back on later
                // launches.
                if (string.IsNullOrEmpty(m_UserId))
                {
                    m_UserId = SettingUtility.GetUserId();
                    if (string.IsNullOrEmpty(m_UserId))
                    {
                        m_UserId = SystemInfo.deviceUniqueIdentifier;
                        SettingUtility.SetUserId(m_UserId);
                    }
                }
                return m_UserId;
            }
        }
        /// <summary>
        /// 游戏服Key
        /// </summary>
        public const string GameKey = "YOUR_GAME_KEY";
        /// <summary>
        /// 平台类型
        /// </summary>
        public static string PlatformType
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.WindowsEditor:
                    case RuntimePlatform.WindowsPlayer:
                        return Constant.Config.Platform_Windows;
                    // The macOS editor and player report the iOS platform string as well.
                    case RuntimePlatform.OSXEditor:
                    case RuntimePlatform.OSXPlayer:
                    case RuntimePlatform.IPhonePlayer:
                        return Constant.Config.Platform_IOS;
                    case RuntimePlatform.Android:
                        return Constant.Config.Platform_Android;
                    default:
                        return Constant.Config.Platform_Unknow;
                }
            }
        }
        /// <summary>
        /// 网络状态
        /// </summary>
        public static int NetState
        {
            get
            {
                // Unity's NetworkReachability as an int: 0 is not reachable, 1 is carrier data and
                // 2 is local area network.
                return (int)Application.internetReachability;
            }
        }
        /// <summary>
        /// IP
        /// </summary>
        public static string IP
        {
            get
            {
                if (string.IsNullOrEmpty(_ip))
                {
                    // Scans every interface that supports IPv4 and keeps overwriting _ip, so the
                    // last IPv4 unicast address found wins. If none is found, _ip stays empty and
                    // the scan repeats on the next read.
                    foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        if (item.Supports(NetworkInterfaceComponent.IPv4))
                        {
                            var unicastAddresses = item.GetIPProperties().UnicastAddresses;
                            if (unicastAddresses.Count > 0)
                            {
                                foreach (UnicastIPAddressInformation addressInfo in unicastAddresses)
                                {
                                    if (addressInfo.Address.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        _ip = addressInfo.Address.ToString();
                                    }
                                }
                            }
                        }
                    }
                }
                return _ip;
            }
            set
            {
                // Setting a value skips the scan; setting null or empty makes the next read scan
                // again.
                _ip = value;
            }
        }
        /// <summary>
        /// 屏幕尺寸在世界坐标的宽
        /// </summary>
        public static float WorldWidth
        {
            get
            {
                if (m_WorldWidth == 0)
                {
                    GetWorldScreenSize();
                }
                return m_WorldWidth;
            }
        }
        /// <summary>
        /// 屏幕尺寸在世界坐标的高
        /// </summary>
        public static float WorldHeight
        {
            get
            {
                if (m_WorldHeight == 0)
                {
                    GetWorldScreenSize();
                }
                return m_WorldHeight;
            }
        }
        private static void GetWorldScreenSize()
        {
            // Viewport corners are taken at a distance of minus the camera's z, which is the world
            // plane z = 0; a camera at z = -10 uses distance 10. Camera.main must exist at the
            // first read.
            Vector3 bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, -Camera.main.transform.position.z));
            Vector3 topRight = Camera.main.ViewportToWorldPoint(new Vector3(1f, 1f, -Camera.main.transform.position.z));

            m_WorldWidth = topRight.x - bottomLeft.x;
            m_WorldHeight = topRight.y - bottomLeft.y;
        }
        /// <summary>
        /// 玩家模型和头像缩放
        /// </summary>
        public static float PlayerScale
        {
            get
            {
                // A configured scale of 0 cannot be told apart from an unread one, so it is
                // re-read on every access.
                if (m_PlayerScale == 0)
                {
                    m_PlayerScale = GameEntry.Config.GetFloat(Constant.Config.PlayerScale);
                }
                return m_PlayerScale;
            }
        }
        /// <summary>
        /// 玩家宽度，头像缩放1
        /// </summary>
        public static float PlayerSizeX
        {
            get
            {
                // For example, PlayerScale 1.5 gives a width of 0.9 and a height of 2.1.
                return 0.6f * PlayerScale;
            }
        }
        /// <summary>
        /// 玩家高度，头像缩放1
        /// </summary>
        public static float PlayerSizeY
        {
            get
            {
                return 1.4f * PlayerScale;
            }
        }

    }
}
