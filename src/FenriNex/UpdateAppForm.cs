using UnityEngine;
using UnityEngine.UI;

namespace FenriNex
{
    /// <summary>
    /// 更新提示: a message, and a button to the store when the version info names an address.
    /// </summary>
    public class UpdateAppForm : MonoBehaviour
    {
        [SerializeField]
        private Text m_MessageText = null;

        [SerializeField]
        private GameObject m_UpdateButton = null;

        private string m_UpdateUri = null;

        /// <summary>
        /// versionInfo may be null (no store address: the button stays hidden).
        /// </summary>
        public void Show(string message, VersionInfo versionInfo)
        {
            m_MessageText.text = message;
            m_UpdateUri = versionInfo != null ? versionInfo.ForceUpdateGameUri : null;
            m_UpdateButton.SetActive(!string.IsNullOrEmpty(m_UpdateUri));
        }

        /// <summary>
        /// Bound to the update button in the view.
        /// </summary>
        public void OnUpdateButtonClick()
        {
            Application.OpenURL(m_UpdateUri);
        }
    }
}
