namespace ByteDance.Union
{
    /// <summary>
    /// Dislike 窗口的交互回调接口。
    /// </summary>
    public interface IDislikeInteractionListener
    {
        /// <summary>
        /// 用于关闭广告。
        /// </summary>
        void OnSelected(int position, string value);

        /// <summary>
        /// 弹框关闭后的回调。
        /// </summary>
        void OnCancel();

        /// <summary>
        /// 弹框出现后的回调。
        /// </summary>
        void OnRefuse();
    }
}
