namespace ByteDance.Union
{
    /// <summary>
    /// Express 广告的交互监听。
    /// </summary>
    public interface IExpressAdInteractionListener
    {
        /// <summary>
        /// 广告渲染回调 - 渲染成功
        /// </summary>
        void OnAdViewRenderSucc(ExpressAd ad, float width, float height);

        /// <summary>
        /// 广告渲染回调 - 渲染失败
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误信息</param>
        void OnAdViewRenderError(ExpressAd ad, int code, string message);

        /// <summary>
        /// 广告交互事件回调 - 展示
        /// </summary>
        void OnAdShow(ExpressAd ad);

        /// <summary>
        /// 广告交互事件回调 - 点击
        /// </summary>
        void OnAdClicked(ExpressAd ad);

        /// <summary>
        /// 广告交互事件回调 - 关闭
        /// </summary>
        /// <param name="ad">广告信息</param>
        void OnAdClose(ExpressAd ad);
    }
}
