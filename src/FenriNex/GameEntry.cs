using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 游戏入口。Sits on the launcher after every framework component: each component registers
    /// itself in its own Awake, and the components of one object wake in order, so by this Awake
    /// all of them are registered. The properties are filled here rather than in Start because the
    /// procedure component starts the entrance procedure in its Start.
    /// </summary>
    public class GameEntry : MonoBehaviour
    {
        public static BaseComponent Base { get; private set; }
        public static BuiltinDataComponent BuiltinData { get; private set; }
        public static ConfigComponent Config { get; private set; }
        public static DataTableComponent DataTable { get; private set; }
        public static EntityComponent Entity { get; private set; }
        public static EventComponent Event { get; private set; }
        public static MyObjectPoolComponent MyObjectPool { get; private set; }
        public static ObjectPoolComponent ObjectPool { get; private set; }
        public static ProcedureComponent Procedure { get; private set; }
        public static ResourceComponent Resource { get; private set; }
        public static SceneComponent Scene { get; private set; }
        public static SettingComponent Setting { get; private set; }
        public static SoundComponent Sound { get; private set; }
        public static UIComponent UI { get; private set; }
        public static UIObjectPoolComponent UIObjectPool { get; private set; }

        private void Awake()
        {
            Base = UnityGameFramework.Runtime.GameEntry.GetComponent<BaseComponent>();
            Config = UnityGameFramework.Runtime.GameEntry.GetComponent<ConfigComponent>();
            DataTable = UnityGameFramework.Runtime.GameEntry.GetComponent<DataTableComponent>();
            Entity = UnityGameFramework.Runtime.GameEntry.GetComponent<EntityComponent>();
            Event = UnityGameFramework.Runtime.GameEntry.GetComponent<EventComponent>();
            ObjectPool = UnityGameFramework.Runtime.GameEntry.GetComponent<ObjectPoolComponent>();
            Procedure = UnityGameFramework.Runtime.GameEntry.GetComponent<ProcedureComponent>();
            Resource = UnityGameFramework.Runtime.GameEntry.GetComponent<ResourceComponent>();
            Scene = UnityGameFramework.Runtime.GameEntry.GetComponent<SceneComponent>();
            Setting = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();
            Sound = UnityGameFramework.Runtime.GameEntry.GetComponent<SoundComponent>();
            UI = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();

            BuiltinData = UnityGameFramework.Runtime.GameEntry.GetComponent<BuiltinDataComponent>();
            MyObjectPool = UnityGameFramework.Runtime.GameEntry.GetComponent<MyObjectPoolComponent>();
            UIObjectPool = UnityGameFramework.Runtime.GameEntry.GetComponent<UIObjectPoolComponent>();

            // NetHandle needs the API address before the entrance procedure asks for the version.
            BuiltinData.InitBuildInfo();
            AdManager.initAd();
        }
    }
}
