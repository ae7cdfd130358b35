using UnityEngine;

namespace ByteDance.Union
{
    /// <summary>
    /// 原生广告的监听器
    /// </summary>
    public interface INativeAdListener
    {
        /// <summary>
        /// 错误回调
        /// </summary>
        /// <param name="code">错误码</param>
        /// <param name="message">错误消息</param>
        void OnError(int code, string message);

        /// <summary>
        /// 当NativeAd拉取成功的时候调用，返回广告素材
        /// </summary>
        /// <param name="list">NativeAd列表</param>
        /// <param name="ad">NativeAd</param>
        void OnNativeAdLoad(AndroidJavaObject list, NativeAd ad);
    }
}
