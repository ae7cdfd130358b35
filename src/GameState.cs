/// <summary>
/// Values are spaced apart and ordered by phase, so code may compare them numerically, for example
/// with `&gt;= Gaming`.
/// </summary>
public enum GameState
{
    /// <summary>
    /// 游戏开始前
    /// </summary>
    Init = 0,

    /// <summary>
    ///  等待下走
    /// </summary>
    Stop = 50,

    /// <summary>
    /// EmyBoss显示ing
    /// </summary>
    BossShow = 60,

    /// <summary>
    /// 双方可进攻
    /// </summary>
    Gaming = 100,

    /// <summary>
    /// 游戏结束
    /// </summary>
    End = 200
}
