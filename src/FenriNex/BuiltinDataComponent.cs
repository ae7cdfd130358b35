using LitJson;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 内置数据组件: what the game needs before any resource is loaded, set on the launcher.
    /// </summary>
    public class BuiltinDataComponent : GameFrameworkComponent
    {
        [SerializeField]
        private TextAsset m_BuildInfoTextAsset = null;

        [SerializeField]
        private UpdateResourceForm m_UpdateResourceFormTemplate = null;

        [SerializeField]
        private UpdateAppForm m_UpdateAppFormTemplate = null;

        /// <summary>
        /// Null until InitBuildInfo has read the text asset.
        /// </summary>
        public BuildInfo BuildInfo { get; private set; }

        public UpdateResourceForm UpdateResourceFormTemplate
        {
            get { return m_UpdateResourceFormTemplate; }
        }

        public UpdateAppForm UpdateAppForm
        {
            get { return m_UpdateAppFormTemplate; }
        }

        public void InitBuildInfo()
        {
            if (m_BuildInfoTextAsset == null || string.IsNullOrEmpty(m_BuildInfoTextAsset.text))
            {
                Log.Warning("Build info can not be found or empty.");
                return;
            }

            BuildInfo = JsonMapper.ToObject<BuildInfo>(m_BuildInfoTextAsset.text);
        }
    }
}
