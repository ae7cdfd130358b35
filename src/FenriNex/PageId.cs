namespace FenriNex
{
    // 角色界面ID
    public enum PageId : int
    {
        /// <summary>
        /// Only the first two values are explicit; every later entry counts up from Menu = 2, so
        /// LevelMap is 3 and Street is 15.
        /// </summary>
        StartLoading = 1,   // 开始加载
        /// <summary>
        /// Inserting or reordering below this line shifts every following value.
        /// </summary>
        Menu = 2,   // 主界面
        LevelMap,   // 地图选关
        SurivalGame,   //无尽闯关
        Skill,// 技能选择
        Avatar,// 生物选择
        Rank,//排行
        Setting,//设置
        Head,//头像
        ChangeName,//名字修改
        LevelGame,//关卡界面
        GamePause,//游戏暂停
        GameResult,//游戏结算
        Sign,//签到
        Street,//街道
    }
}
