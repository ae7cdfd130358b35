using UnityEngine;
using UnityEngine.UI;

namespace FenriNex
{
    /// <summary>
    /// 加载进度: a progress bar (the image's fill) and its description.
    /// </summary>
    public class UpdateResourceForm : MonoBehaviour
    {
        [SerializeField]
        private Text m_DescriptionText = null;

        [SerializeField]
        private Image m_ProgressImage = null;

        /// <summary>
        /// progress from 0 to 1.
        /// </summary>
        public void SetProgress(float progress, string description)
        {
            m_ProgressImage.fillAmount = progress;
            m_DescriptionText.text = description;
        }
    }
}
