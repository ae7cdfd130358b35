namespace ByteDance.Union
{
    /// <summary>
    /// Banner 广告的交互监听。
    /// </summary>
    public interface IBannerAdInteractionListener
    {
        /// <summary>
        /// 广告交互事件回调 - 点击
        /// </summary>
        /// <param name="type">回调类型，view为1，creative为2</param>
        void OnAdClicked(int type);
        /// <summary>
        /// 广告交互事件回调 - 展示
        /// </summary>
        /// <param name="type">回调类型，view为1，creative为2</param>
        void OnAdShow(int type);
    }
}
