/*
 * Groups the game's fixed names into nested static classes: Unity layer names and ids, asset
 * priority numbers, config keys, animation and skill strings, and the keys under which procedure
 * data and player settings are stored. The Setting and ProcedureData strings are the exact keys
 * SettingUtility reads and writes through GameEntry.Setting. Renaming one therefore orphans any
 * value already saved under the old text. Entries containing {0} are format templates that callers
 * fill with an id or group name before use, so each filled value names its own stored entry.
 */
using System;
using UnityEngine;

namespace FenriNex
{
    public static class Constant
    {
        public static class Layer
        {
            public const string DefaultLayerName = "Default";
            public const string UILayerName = "UI";
            public const string TargetableObjectLayerName = "Targetable Object";
            /// <summary>
            /// Layer ids are resolved once, the first time the Layer class is touched, by
            /// LayerMask.NameToLayer. That call yields -1 for a name missing from the project's
            /// layer settings, so the ids depend on those names staying defined there.
            /// </summary>
            public static readonly int DefaultLayerId = LayerMask.NameToLayer(DefaultLayerName);
            public static readonly int UILayerId = LayerMask.NameToLayer(UILayerName);
            public static readonly int TargetableObjectLayerId = LayerMask.NameToLayer(TargetableObjectLayerName);
        }
        /// <summary>
        /// Priority numbers per asset category. Configs, data tables and dictionaries share 100,
        /// the highest value here, and scenes have 0, the lowest. Fonts and UI forms share 50,
        /// sounds and UI sounds share 30, music is 20 and UI sprites are 10.
        /// </summary>
        public static class AssetPriority
        {
            public const int ConfigAsset = 100;

            public const int DataTableAsset = 100;

            public const int DictionaryAsset = 100;

            public const int FontAsset = 50;

            public const int MusicAsset = 20;

            public const int SceneAsset = 0;

            public const int SoundAsset = 30;

            public const int UIFormAsset = 50;

            public const int UISoundAsset = 30;

            public const int UISpriteAsset = 10;
        }
        /// <summary>
        /// The key and platform strings are matched only by identical text, so they must keep their
        /// exact spelling and case, Unknow included.
        /// </summary>
        public static class Config
        {
            public const string PlayerScale = "PlayerScale";
            public const string MaxLevel = "MaxLevel";
            public const string Platform_Windows = "Windows";
            public const string Platform_Android = "Android";
            public const string Platform_IOS = "IOS";
            public const string Platform_Unknow = "Unknow";
        }
        /// <summary>
        /// Animation names, skill trigger conditions and use ranges, all plain strings. A change in
        /// spelling or case makes any lookup by these values miss.
        /// </summary>
        public static class Game
        {
            /// <summary>
            /// idle
            /// </summary>
            public const string AnimType_Idle = "idle";
            /// <summary>
            /// atk
            /// </summary>
            public const string AnimType_Atk = "atk";
            /// <summary>
            /// inj
            /// </summary>
            public const string AnimType_Inj = "inj";
            /// <summary>
            /// die
            /// </summary>
            public const string AnimType_Die = "die";
            /// <summary>
            /// run
            /// </summary>
            public const string AnimType_Run = "run";
            /// <summary>
            /// ani_go1
            /// </summary>
            public const string AnimType_Go = "ani_go1";
            /// <summary>
            /// ani_throw3
            /// </summary>
            public const string AnimType_Atk_FlyEmpty = "ani_throw3";
            /// <summary>
            /// show
            /// </summary>
            public const string AnimType_Born = "show";

            /// <summary>
            /// These three carry no doc comment, and their values differ from their member names.
            /// Go maps to Flyitem_idle, Back to Flyitem_run and throw to Flyitem_throw.
            /// </summary>
            public const string AnimType_Flyitem_Go = "Flyitem_idle";
            public const string AnimType_Flyitem_Back = "Flyitem_run";
            public const string AnimType_Flyitem_throw = "Flyitem_throw";

            /// <summary>
            /// atkBefore
            /// </summary>
            public const string SkillCondition_AtkBefore = "atkBefore";
            /// <summary>
            /// injBefore
            /// </summary>
            public const string SkillCondition_InjBefore = "injBefore";
            /// <summary>
            /// HpOne
            /// </summary>
            public const string SkillCondition_HpOne = "HpOne";
            /// <summary>
            /// 血量满
            /// </summary>
            public const string SkillCondition_HpFull = "HpFull";
            /// <summary>
            /// HP变化
            /// </summary>
            public const string SkillCondition_HpChange = "HpChange";
            /// <summary>
            /// PickWeapon
            /// </summary>
            public const string SkillCondition_PickWeapon = "PickWeapon";

            /// <summary>
            /// All
            /// </summary>
            public const string UseRange_All = "All";
            /// <summary>
            /// OneSide
            /// </summary>
            public const string UseRange_OneSide = "OneSide";
            /// <summary>
            /// Single
            /// </summary>
            public const string UseRange_Single = "Single";
            /// <summary>
            /// Self
            /// </summary>
            public const string UseRange_Self = "Self";
            /// <summary>
            /// Air
            /// </summary>
            public const string UseRange_Air = "Air";
        }
        /// <summary>
        /// Keys for data carried across procedure and scene changes. SettingUtility keeps
        /// LevelFighting and FightFuhuoData in the same persistent store as the Setting keys, so
        /// they outlast a restart until removed. FightFuhuoData holds three comma-separated ints.
        /// </summary>
        public static class ProcedureData
        {
            /// <summary>
            /// "ProcedureData.NextSceneId”场景的SceneId对应的值，而非资源路径
            /// </summary>
            public const string NextSceneId = "ProcedureData.NextSceneId";
            /// <summary>
            /// 战斗游戏中当前关卡Id
            /// </summary>
            public const string LevelFighting = "ProcedureData.LevelFighting";
            /// <summary>
            /// 战斗游戏中复活数据 round,pointGet,killCount
            /// </summary>
            public const string FightFuhuoData = "ProcedureData.FightFuhuoData";
        }
        /// <summary>
        /// Keys for persisted player data. Templates with {0} are filled by Utility.Text.Format;
        /// for example, PlayerLv with player id 3 becomes Setting.PlayerLv3, so every id gets its
        /// own entry. MusicMuted and MusicVolume equal SoundGroupMuted and SoundGroupVolume filled
        /// with Music. SoundMuted and SoundVolume equal them filled with Sound, so either form
        /// reaches the same stored value.
        /// </summary>
        public static class Setting
        {
            /// <summary>
            /// 游戏Id
            /// </summary>
            public const string UserId = "Setting.UserId";
            /// <summary>
            /// 星星
            /// </summary>
            public const string UserStar = "Setting.UserStar";
            /// <summary>
            /// 设备第一次安装的时间
            /// </summary>
            public const string UserRegisterTime = "Setting.UserRegisterTime";
            /// <summary>
            /// 设备上次登录的时间
            /// </summary>
            public const string UserLastLoginTime = "Setting.UserLastLoginTime";
            /// <summary>
            /// 最后一次登录的游玩的次数
            /// </summary>
            public const string UserLoginPlayData_Num = "Setting.UserLoginPlayData_Num";
            /// <summary>
            /// 最后一次登录的总游玩时间
            /// </summary>
            public const string UserLoginPlayData_Time = "Setting.UserLoginPlayData_Time";
            /// <summary>
            /// 复活次数
            /// </summary>
            public const string UserWeapenTurns = "Setting.UserWeapenTurns";
            /// <summary>
            /// 金币
            /// </summary>
            public const string UserCoin = "Setting.UserCoin";
            /// <summary>
            /// 体力
            /// </summary>
            public const string UserPhysical = "Setting.UserPhysical";

            /// <summary>
            /// 当前所通关的关卡Id
            /// </summary>
            public const string LevelCurrent = "Setting.LevelCurrent";
            /// <summary>
            /// 关卡集，对应的等级,从Id=1开始
            /// </summary>
            public const string LevelStars = "Setting.LevelStars";
            /// <summary>
            /// 所通过的Block，非关卡索引
            /// </summary>
            public const string BlockCurrent = "Setting.BlockCurrent";
            /// <summary>
            /// 物品
            /// </summary>
            public const string UserAvatar = "Setting.UserAvatar{0}";

            /// <summary>
            /// 声音组是否静音。
            /// </summary>
            public const string SoundGroupMuted = "Setting.{0}Muted";

            /// <summary>
            /// 声音组的音量。
            /// </summary>
            public const string SoundGroupVolume = "Setting.{0}Volume";

            /// <summary>
            /// 背景音乐声音组是否静音。
            /// </summary>
            public const string MusicMuted = "Setting.MusicMuted";

            /// <summary>
            /// 背景音乐声音组的音量。
            /// </summary>
            public const string MusicVolume = "Setting.MusicVolume";

            /// <summary>
            /// 游戏音效声音组是否静音。
            /// </summary>
            public const string SoundMuted = "Setting.SoundMuted";

            /// <summary>
            /// 游戏音效声音组是否的音量。
            /// </summary>
            public const string SoundVolume = "Setting.SoundVolume";
            /// <summary>
            /// 玩家昵称
            /// </summary>
            public const string NickName = "Setting.NickName";
            /// <summary>
            /// 个性化头像Id
            /// </summary>
            public const string AvatarId = "Setting.AvatarId";
            /// <summary>
            /// 玩家头像Id
            /// </summary>
            public const string HeadId = "Setting.HeadId";
            /// <summary>
            /// 武器学会的技能集合
            /// </summary>
            public const string SkillLearned = "Setting.SkillLearned";
            /// <summary>
            /// 武器技能链上，所能拥有的最大技能数，但会受解锁时间的限制
            /// </summary>
            public const string SkillLearnedMax = "Setting.SkillLearnedMax";
            /// <summary>
            /// 武器技能的等级 
            /// </summary>
            public const string SkillLv = "Setting.Skill{0}Lv";
            /// <summary>
            /// 武器等级
            /// </summary>
            public const string WeapenLv = "Setting.WeapenLv";
            /// <summary>
            /// 角色等级
            /// </summary>
            public const string PlayerLv = "Setting.PlayerLv{0}";
            /// <summary>
            /// 角色类型
            /// </summary>
            public const string PlayerType = "Setting.PlayerType";
            /// <summary>
            /// 角色已激活列表
            /// </summary>
            public const string PlayerLearned = "Setting.PlayerLearned";
            /// <summary>
            /// 角色已装备列表
            /// </summary>
            public const string PlayerEquip = "Setting.PlayerEquip";
            /// <summary>
            /// 解锁技能栏位
            /// </summary>
            public const string SkillSlotUnlock = "Setting.SkillSlotUnlock{0}";
            /// <summary>
            /// 签到天数
            /// </summary>
            public const string SignIndex = "Setting.SignIndex";
            /// <summary>
            /// 上次签到时间
            /// </summary>
            public const string SignLastDay = "Setting.SignLastDay";
            /// <summary>
            /// 体力获取时间
            /// </summary>
            public const string AddVimTime = "Setting.AddVimTime";

            /// <summary>
            /// Year through Second are six separate int entries for one point in time.
            /// SettingUtility reads each with its own getter and saves each with its own setter.
            /// </summary>
            public const string Year = "Setting.Year";
            public const string Month = "Setting.Month";
            public const string Day = "Setting.Day";
            public const string Hour = "Setting.Hour";
            public const string Minute = "Setting.Minute";
            public const string Second = "Setting.Second";
        }
    }
}
