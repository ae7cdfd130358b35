namespace ByteDance.Union
{
    /// <summary>
    /// App 下载状态监听。
    /// </summary>
    public interface IAppDownloadListener
    {
        /// <summary>
        /// 下载状态 - Idle
        /// </summary>
        void OnIdle();
        /// <summary>
        /// 下载状态 - Active
        /// </summary>
        /// <param name="totalBytes">文件总大小，单位字节。</param>
        /// <param name="currBytes">当前下载进度，单位字节。</param>
        /// <param name="fileName">文件名。</param>
        /// <param name="appName">应用名。</param>
        void OnDownloadActive(long totalBytes, long currBytes, string fileName, string appName);
        /// <summary>
        /// 下载状态 - Pause
        /// </summary>
        /// <param name="totalBytes">文件总大小，单位字节。</param>
        /// <param name="currBytes">当前下载进度，单位字节。</param>
        /// <param name="fileName">文件名。</param>
        /// <param name="appName">应用名。</param>
        void OnDownloadPaused(long totalBytes, long currBytes, string fileName, string appName);
        /// <summary>
        /// 下载状态 - Fail
        /// </summary>
        /// <param name="totalBytes">文件总大小，单位字节。</param>
        /// <param name="currBytes">当前下载进度，单位字节。</param>
        /// <param name="fileName">文件名。</param>
        /// <param name="appName">应用名。</param>
        void OnDownloadFailed(long totalBytes, long currBytes, string fileName, string appName);
        /// <summary>
        /// 下载状态 - Finish
        /// </summary>
        /// <param name="totalBytes">文件总大小，单位字节。</param>
        /// <param name="fileName">文件名。</param>
        /// <param name="appName">应用名。</param>
        void OnDownloadFinished(long totalBytes, string fileName, string appName);
        /// <summary>
        /// 下载状态 - Installed
        /// </summary>
        /// <param name="fileName">文件名。</param>
        /// <param name="appName">应用名。</param>
        void OnInstalled(string fileName, string appName);
    }
}
