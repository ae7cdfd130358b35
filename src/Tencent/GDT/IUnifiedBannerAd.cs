using UnityEngine;

namespace Tencent.GDT
{
    /// <summary>
    /// Banner calls: set the interval and the listener before LoadAndShowAd so they apply to the
    /// first load.
    /// </summary>
    interface IUnifiedBannerAd
    {
        /// <summary>
        /// 设置BannerAD是否自动切换 & 自动切换间隔
        /// </summary>
        /// <param name="autoSwitchInterval">小于等于 0 则不自动切换，必须保证需要时大于等于30 </param>
        void SetAutoSwitchInterval(int autoSwitchInterval);

        /// <summary>
        /// 设置balanner广告监听 进行相关事件通知
        /// </summary>
        /// <param name="listener">监听器，详细见接口文档.</param>
        void SetListener(IUnifiedBannerAdListener listener);

        /// <summary>
        /// 拉取并展示广告
        /// </summary>
        void LoadAndShowAd();

        /// <summary>
        /// 关闭广告，同时相关资源会被释放
        /// </summary>
        void CloseAd();

        /// <summary>
        /// 封装后的Banner广告视图
        /// </summary>
        AndroidJavaObject GetAndroidNativeView();
    }
}
