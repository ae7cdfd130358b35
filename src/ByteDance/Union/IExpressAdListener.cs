using System.Collections.Generic;

namespace ByteDance.Union
{
    /// <summary>
    /// Express 广告的事件监听。
    /// </summary>
    public interface IExpressAdListener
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
        /// <param name="ads">Express 广告的实例列表。</param>
        void OnExpressAdLoad(List<ExpressAd> ads);
    }
}
