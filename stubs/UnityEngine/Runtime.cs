// Stand-in for the Unity engine: Time, Input, Application, SystemInfo, Screen, PlayerPrefs, LayerMask, Debug and attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static int s_Frame;
        private static float s_TimeScale = 1f;

        public static float time { get { return (float)s_Time; } }
        public static float deltaTime { get { return Engine.FrameStep * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameStep; } }
        public static int frameCount { get { return s_Frame; } }

        public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = Math.Max(0f, value); } }
    }

    public static class Input
    {
        // No pointer device is attached: no button goes down or up, and the pointer stays at the origin.
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
    }

    public enum NetworkReachability
    {
        ReachableViaLocalAreaNetwork = 2,
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    // A stand-in phone on a local network.
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        // GAME_DATA_DIR when set, else ProjectRoot/data; made if missing.
        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Engine.ProjectRoot, "data");
                Directory.CreateDirectory(dir);
                return dir.Replace('\\', '/');
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }

        // OnApplicationQuit to every behaviour; the host sees Engine.HasQuit and stops.
        public static void Quit()
        {
            if (!Engine.HasQuit)
                Engine.Quit();
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
                return;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in a log handler: " + e);
            }
        }
    }

    public static class SystemInfo
    {
        // This machine stands for the device: its name's hash, as 32 hex digits.
        public static string deviceUniqueIdentifier
        {
            get { return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant(); }
        }
    }

    // A portrait phone screen, in pixels.
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public static class PlayerPrefs
    {
        // Nothing is kept in PlayerPrefs here, so there is nothing to write.
        public static void Save()
        {
        }
    }

    public struct LayerMask
    {
        // The built-in layers the game asks for (Default, UI); other names are not defined here and give -1.
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Default": return 0;
                case "UI": return 5;
                default: return -1;
            }
        }
    }

    // Prints to the console and raises Application.logMessageReceived.
    public static class Debug
    {
        public static void Log(object message)
        {
            Write(LogType.Log, message, string.Empty);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, string.Empty);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, new System.Diagnostics.StackTrace(1, true).ToString());
        }

        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            string condition = message == null ? "Null" : message.ToString();
            Console.WriteLine((type == LogType.Log ? string.Empty : type + ": ") + condition
                + (type == LogType.Exception ? Environment.NewLine + stackTrace : string.Empty));
            Application.RaiseLog(condition, stackTrace, type);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    // Type only: the ad SDKs' Android interfaces name it.
    public class AndroidJavaObject
    {
    }
}

namespace UnityEngine.Networking
{
    // Nothing here is used; a script imports the namespace.
    internal static class NamespaceAnchor
    {
    }
}
