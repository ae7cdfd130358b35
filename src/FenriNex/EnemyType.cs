namespace FenriNex
{
    /// <summary>
    /// Values are sparse (1 and 4), so stored or configured numbers must match these exactly and a
    /// zero value names no kind.
    /// </summary>
    public enum EnemyType
    {
        /// <summary>
        /// 普通
        /// </summary>
        Normal=1,

        /// <summary>
        /// 投掷道具
        /// </summary>
        FlyItem=4,       
    }
}
