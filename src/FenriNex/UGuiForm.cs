using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// Base of the game's UI forms: closing through the UI component, and the page the analytics
    /// log while the form is open.
    /// </summary>
    public abstract class UGuiForm : UIFormLogic
    {
        private PageId? m_AutoLogPage = null;

        /// <summary>
        /// Forms have no fade here, so ignoreFade changes nothing.
        /// </summary>
        public void Close(bool ignoreFade)
        {
            GameEntry.UI.CloseUIForm(UIForm);
        }

        /// <summary>
        /// Called from OnOpen: the page begins now and ends when the form closes.
        /// </summary>
        protected void SetAutoLogPage(PageId pageId)
        {
            m_AutoLogPage = pageId;
            DataLog.Instance.PageBegin(pageId);
        }

        protected override void OnClose(bool isShutdown, object userData)
        {
            if (m_AutoLogPage.HasValue)
            {
                DataLog.Instance.PageEnd(m_AutoLogPage.Value);
                m_AutoLogPage = null;
            }
            base.OnClose(isShutdown, userData);
        }
    }
}
