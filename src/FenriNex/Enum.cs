namespace FenriNex
{
    // 音乐类型
    public enum MusicId : int
    {
        /// <summary>
        /// Numeric values are the identifiers used elsewhere, so renumbering breaks existing
        /// references.
        /// </summary>
        Menu = 1,   // 大厅场景背景音乐
        Game = 2,    // 游戏中背景音乐
        Shop = 3,   // 商店音乐
    }

    // 场景ID
    public enum SceneId : int
    {
        /// <summary>
        /// Menu and Game share their numbers with the MusicId entries of the same name, but the two
        /// enums are separate types.
        /// </summary>
        Menu = 1,   // 大厅场景
        Game = 2,    // 游戏中场景
        LevelMap = 3,// 地图场景
        Skill = 4,  // 技能场景
        Street = 5, //街道场景
    }

    /// <summary>
    /// UI窗体id
    /// </summary>
    public enum UIFormId : byte
    {
        /// <summary>
        /// 未定义
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// 对话框
        /// </summary>
        DialogForm = 1,

        /// <summary>
        /// 对话框2(两个按钮)
        /// </summary>
        Dialog2Form = 2,

        /// <summary>
        /// 主页
        /// </summary>
        MenuForm = 100,

        /// <summary>
        /// 设置
        /// </summary>
        SettingForm = 101,

        /// <summary>
        /// 角色选择
        /// </summary>
        AvatarForm = 102,

        /// <summary>
        /// 技能
        /// </summary>
        SkillForm = 103,

        /// <summary>
        /// 创建角色
        /// </summary>
        CreateForm = 104,

        /// <summary>
        /// 头像选择
        /// </summary>
        HeadForm = 105,

        /// <summary>
        /// 关卡
        /// </summary>
        LevelMapForm = 106,

        /// <summary>
        /// 协议
        /// </summary>
        XieYiForm = 107,

        /// <summary>
        /// 排名
        /// </summary>
        RankForm = 108,

        /// <summary>
        /// 信息提示
        /// </summary>
        MsgInfoGuideForm = 109,

        /// <summary>
        /// 签到
        /// </summary>
        SignForm = 110,

        /// <summary>
        /// 技能升级
        /// </summary>
        SkillUpForm = 111,

        /// <summary>
        /// 游戏主界面
        /// </summary>
        GameForm = 200,

        /// <summary>
        /// 游戏胜利
        /// </summary>
        GameWinForm = 201,

        /// <summary>
        /// 游戏失败
        /// </summary>
        GameLoseForm = 202,

        /// <summary>
        /// 无尽生存
        /// </summary>
        SurivalResultForm = 203,

        /// <summary>
        /// 街道
        /// </summary>
        StreetForm=204,
    }
}
