namespace ByteDance.Union
{
    /// <summary>
    /// 插全屏视频广告的监听器
    /// </summary>
    public interface IInteractionAdInteractionListener
    {
        /// <summary>
        /// 广告点击回调
        /// </summary>
        void OnAdClicked();
        /// <summary>
        /// 广告展示回调
        /// </summary>
        void OnAdShow();
        /// <summary>
        /// 广告隐藏回调
        /// </summary>
        void OnAdDismiss();
    }
}
