using System.Collections.Generic;

namespace ByteDance.Union
{
    /// <summary>
    /// Feed 模板信息流广告的事件监听。
    /// </summary>
    public interface IDrawFeedAdListener
    {
        /// <summary>
        /// 请求加载失败回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误信息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 请求加载成功回调
        /// </summary>
        /// <param name="ads">Feed 模板信息流广告的实例。</param>
        void OnDrawFeedAdLoad(IList<DrawFeedAd> ads);
    }
}
