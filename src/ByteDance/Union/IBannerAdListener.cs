namespace ByteDance.Union
{
    /// <summary>
    /// Banner 广告的事件监听。
    /// </summary>
    public interface IBannerAdListener
    {
        /// <summary>
        /// 请求or渲染失败回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误信息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 请求成功回调
        /// </summary>
        /// <param name="ad">Banner 广告的实例。</param>
        void OnBannerAdLoad(BannerAd ad);
    }
}
