/*
 * Wraps the persistent key-value store GameEntry.Setting with typed getters and setters for
 * progress, currency, avatars, skill slots, sign-in and timestamps, using the keys in Constant.
 * Every setter writes and then calls Save at once. ClearFuhuoData and ClearLoginPlayData only
 * remove entries, so their effect reaches storage with the next Save. Lists are kept as
 * comma-joined strings through the Utils conversion helpers. The star, nick name and head setters
 * also pass the new value to NetHandle.ChangeUserInfo when saveToServer is true. Getters supply
 * their own defaults, so an absent key reads as level 1, physical 60 or head 1.
 */
using GameFramework;

namespace FenriNex
{
    public static class SettingUtility
    {
        /// <summary>
        /// Default returned when no fighting level is stored.
        /// </summary>
        private const int DefaultLevelFighting = 0;
        /// <summary>
        /// Empty default for the revive data. GetFuhuoData compares the stored length with this one
        /// to tell an empty entry from real data.
        /// </summary>
        private const string DefaultFuhuoData = "";
        public static string GetUserId()
        {
            return GameEntry.Setting.GetString(Constant.Setting.UserId, "");
        }
        public static void SetUserId(string userId)
        {
            GameEntry.Setting.SetString(Constant.Setting.UserId, userId);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 获取所通关的大关卡，非关卡索引
        /// </summary>
        public static int GetBlockCurrent()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.BlockCurrent);
        }
        public static void SetBlockCurrent(int level)
        {
            GameEntry.Setting.SetInt(Constant.Setting.BlockCurrent, level);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 获取所通关的小关卡，非关卡索引
        /// </summary>
        public static int GetLevelCurrent()
        {
            // Reads 1 when nothing is stored, whereas GetBlockCurrent passes no default.
            return GameEntry.Setting.GetInt(Constant.Setting.LevelCurrent, 1);
        }
        public static void SetLevelCurrent(int level)
        {
            GameEntry.Setting.SetInt(Constant.Setting.LevelCurrent, level);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 获取关卡对应的星级列表，从index=0开始对应关卡1
        /// </summary>
        public static int[] GetLevelStarList()
        {
            // The default text 0 makes a fresh profile parse to the one-element array {0}. Level 1
            // then reads as zero stars instead of failing on a null array.
            string levelStars = GameEntry.Setting.GetString(Constant.Setting.LevelStars, "0");
            return Utils.String2IntArr(levelStars, ',');
        }
        /// <summary>
        /// 获取关卡的星级，level = 1为配置表的关卡ID
        /// </summary>
        public static int GetLevelStar(int level)
        {
            int[] levelStars = GetLevelStarList();
            // level is 1-based, so level 1 reads index 0. A level beyond the stored count returns
            // 0 stars; with stored 3,2, level 2 gives 2 and level 5 gives 0.
            if (level <= levelStars.Length)
            {
                return levelStars[level - 1];
            }
            return 0;
        }
        public static void SetLevelStar(int level, int star)
        {
            // Rebuilds the whole comma list. Entries before level are kept, missing slots up to
            // level are padded with 0, and the slot for level gets star. Trace: stored 3,2 with
            // level 4 and star 1 gives newCount 4, adds 0 and then 1, and saves 3,2,0,1.
            System.Collections.Generic.List<int> levelStars = Utils.String2IntList(GameEntry.Setting.GetString(Constant.Setting.LevelStars, "0"), ',');
            int storedCount = levelStars.Count;
            // The list only grows to reach level. A smaller level rewrites the list at its
            // existing length.
            int newCount = storedCount > level ? storedCount : level;
            System.Text.StringBuilder strBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < newCount; i++)
            {
                if (i < storedCount)
                {
                    if (i + 1 == level)
                    {
                        levelStars[i] = star;
                    }
                }
                else
                {
                    if (i + 1 == level)
                    {
                        levelStars.Add(star);
                    }
                    else
                    {
                        levelStars.Add(0);
                    }
                }
                // Each entry is prefixed with a comma, and the leading one is trimmed off before
                // saving.
                strBuilder.Append("," + levelStars[i].ToString());
            }
            GameEntry.Setting.SetString(Constant.Setting.LevelStars, strBuilder.ToString().Trim(','));
            GameEntry.Setting.Save();
        }
        public static int GetUserStar()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.UserStar);
        }
        public static void AddUserStar(int addNum, bool saveToServer = true)
        {
            // Read-modify-write of the stored total. The resulting total, not the increment, is
            // what goes to the server.
            int userStar = GameEntry.Setting.GetInt(Constant.Setting.UserStar);
            userStar += addNum;
            GameEntry.Setting.SetInt(Constant.Setting.UserStar, userStar);
            GameEntry.Setting.Save();
            if (saveToServer)
            {
                NetHandle.ChangeUserInfo(null, userStar);
            }
        }
        public static void SetUserStar(int userStar, bool saveToServer = true)
        {
            GameEntry.Setting.SetInt(Constant.Setting.UserStar, userStar);
            GameEntry.Setting.Save();
            if (saveToServer)
            {
                NetHandle.ChangeUserInfo(null, userStar);
            }
        }
        public static int GetUserWeapenTurns()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.UserWeapenTurns, 1);
        }
        public static void SetUserWeapenTurns(int turns, bool saveToServer = true)
        {
            GameEntry.Setting.SetInt(Constant.Setting.UserWeapenTurns, turns);
            GameEntry.Setting.Save();
        }
        public static int GetUserCoin()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.UserCoin);
        }
        public static void AddUserCoin(int addNum, bool saveToServer = true)
        {
            int userCoin = GameEntry.Setting.GetInt(Constant.Setting.UserCoin);
            userCoin += addNum;
            GameEntry.Setting.SetInt(Constant.Setting.UserCoin, userCoin);
            GameEntry.Setting.Save();
        }
        public static void SetUserCoin(int userCoin, bool saveToServer = true)
        {
            GameEntry.Setting.SetInt(Constant.Setting.UserCoin, userCoin);
            GameEntry.Setting.Save();
        }
        public static int GetUserPhysical()
        {
            // A missing entry reads as 60.
            return GameEntry.Setting.GetInt(Constant.Setting.UserPhysical, 60);
        }
        public static void SetUserPhysical(int physical, bool saveToServer = true)
        {
            GameEntry.Setting.SetInt(Constant.Setting.UserPhysical, physical);
            GameEntry.Setting.Save();
        }
        public static string GetNickName()
        {
            return GameEntry.Setting.GetString(Constant.Setting.NickName, "");
        }
        public static void SetNickName(string nickName, bool saveToServer = true)
        {
            GameEntry.Setting.SetString(Constant.Setting.NickName, nickName);
            GameEntry.Setting.Save();
            if (saveToServer)
            {
                // The nick name goes as the third argument, after two nulls. SetHeadId passes the
                // head id fourth.
                NetHandle.ChangeUserInfo(null, null, nickName);
            }
        }
        public static int GetHeadId()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.HeadId, 1);
        }
        public static void SetHeadId(int headId, bool saveToServer = true)
        {
            GameEntry.Setting.SetInt(Constant.Setting.HeadId, headId);
            GameEntry.Setting.Save();
            if (saveToServer)
            {
                NetHandle.ChangeUserInfo(null, null, null, headId);
            }
        }
        /// <summary>
        /// 获取进入战斗场景的关卡ID，非关卡索引
        /// </summary>
        public static int GetLevelFighting()
        {
            return GameEntry.Setting.GetInt(Constant.ProcedureData.LevelFighting, DefaultLevelFighting);
        }
        public static void SetLevelFighting(int levelFighting)
        {
            // Entering a fighting level first removes any saved revive data, so data from an
            // earlier fight cannot carry over. The Save below also writes that removal.
            ClearFuhuoData();
            GameEntry.Setting.SetInt(Constant.ProcedureData.LevelFighting, levelFighting);
            GameEntry.Setting.Save();
        }
        public static int[] GetFuhuoData()
        {
            string str = GameEntry.Setting.GetString(Constant.ProcedureData.FightFuhuoData, DefaultFuhuoData);
            // DefaultFuhuoData is empty, so this returns null exactly when the stored string is
            // empty or absent. Otherwise the parts are round, points got and kill count, in the
            // order SetFuhuoData wrote them.
            if (str.Length == DefaultFuhuoData.Length)
            {
                return null;
            }
            else
            {
                return Utils.String2IntArr(str, ',');
            }
        }
        public static void SetFuhuoData(int curRound, int curPointGet, int killCount)
        {
            string str = string.Format("{0},{1},{2}", curRound, curPointGet, killCount);
            GameEntry.Setting.SetString(Constant.ProcedureData.FightFuhuoData, str);
            GameEntry.Setting.Save();
        }
        public static bool IsFuhuoUsed()
        {
            // True as soon as any revive entry exists, whatever its content. Only ClearFuhuoData
            // makes it false again.
            return GameEntry.Setting.HasSetting(Constant.ProcedureData.FightFuhuoData);
        }
        public static void ClearFuhuoData()
        {
            // Not saved here. SetLevelFighting saves right afterwards, and other callers depend on
            // a later Save.
            GameEntry.Setting.RemoveSetting(Constant.ProcedureData.FightFuhuoData);
        }
        public static int[] GetUserAvatar(int avatarId)
        {
            // Each avatar id has its own key; for example, id 5 reads Setting.UserAvatar5.
            string str = GameEntry.Setting.GetString(Utility.Text.Format(Constant.Setting.UserAvatar, avatarId), "");
            if (str.Length == 0)
            {
                // Absent data yields {avatarId, 0, 0}, the same three-int shape that SetUserAvatar
                // accepts.
                return new int[3] { avatarId, 0, 0 };
            }
            else
            {
                return Utils.String2IntArr(str, ',');
            }
        }
        public static void SetUserAvatar(int[] userAvatar)
        {
            // Only three-element arrays are stored. A null array or any other length returns
            // without writing.
            if (userAvatar == null || userAvatar.Length != 3)
            {
                return;
            }
            string str = Utils.IntArr2String(userAvatar, ',');
            // The key is built from element 0, so element 0 must be the avatar id for
            // GetUserAvatar to find the entry again.
            GameEntry.Setting.SetString(Utility.Text.Format(Constant.Setting.UserAvatar, userAvatar[0]), str);
            GameEntry.Setting.Save();
        }
        public static int GetAvatarId()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.AvatarId, 1);
        }
        public static void SetAvatarId(int avatarId)
        {
            GameEntry.Setting.SetInt(Constant.Setting.AvatarId, avatarId);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 武器等级
        /// </summary>
        public static int GetWeapenLevel()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.WeapenLv, 1);
        }
        public static void SetWeapenLevel(int level)
        {
            GameEntry.Setting.SetInt(Constant.Setting.WeapenLv, level);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 获取上场的角色Id
        /// </summary>
        public static int GetEquipPlayer()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.PlayerEquip, 1);
        }
        public static void SetEquipPlayer(int playerId)
        {
            GameEntry.Setting.SetInt(Constant.Setting.PlayerEquip, playerId);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 角色已激活列表
        /// </summary>
        public static System.Collections.Generic.List<int> GetPlayerList_Learned()
        {
            return Utils.String2IntList(GameEntry.Setting.GetString(Constant.Setting.PlayerLearned, ""), ',');
        }
        /// <summary>
        /// 角色等级
        /// </summary>
        public static int GetPlayerLevel_Learned(int playerId)
        {
            return GameEntry.Setting.GetInt(Utility.Text.Format(Constant.Setting.PlayerLv, playerId), 1);
        }
        public static void SetPlayerLevel(int playerId, int level)
        {
            var playerLearnedList = GetPlayerList_Learned();
            // A player joins the learned list the first time a level is set for it, so the list
            // never gets duplicates. The single Save below writes both the list and the level.
            if (!playerLearnedList.Contains(playerId))
            {
                playerLearnedList.Add(playerId);
                string str = FenriNex.Utils.IntList2String(playerLearnedList, ',');
                GameEntry.Setting.SetString(Constant.Setting.PlayerLearned, str);
            }
            GameEntry.Setting.SetInt(Utility.Text.Format(Constant.Setting.PlayerLv, playerId), level);
            GameEntry.Setting.Save();
        }
        public static bool IsUnlockSkillSlot(int slotNO)
        {
            if (slotNO == 0)
            {
                return true;// 角色初始技能栏位
            }
            /* "" or DateTime Format String */
            string str = GameEntry.Setting.GetString(Utility.Text.Format(Constant.Setting.SkillSlotUnlock, slotNO), "");
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            System.DateTime unlockTime;
            if (System.DateTime.TryParse(str, out unlockTime))
            {
                // The slot counts as unlocked only while the stored time is still ahead of now.
                // UnlockSkillSlot stores now plus 12 hours, so the slot stays unlocked for 12
                // hours and then this returns false. Text that fails to parse also gives false.
                return unlockTime > System.DateTime.Now;
            }
            return false;
        }
        public static void UnlockSkillSlot(int slotNO)
        {
            // Stored with minute precision in yyyy-MM-dd HH:mm; IsUnlockSkillSlot parses it back
            // with DateTime.TryParse.
            string str = System.DateTime.Now.AddHours(12).ToString("yyyy-MM-dd HH:mm");
            GameEntry.Setting.SetString(Utility.Text.Format(Constant.Setting.SkillSlotUnlock, slotNO), str);
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 判断app是否安装
        /// </summary>
        public static bool IsAppInstall()
        {
            // Returns true when no register time has been stored yet, that is, before the first
            // SetRegisterTime or GetRegisterTime call.
            return string.IsNullOrEmpty(GameEntry.Setting.GetString(Constant.Setting.UserRegisterTime, ""));
        }
        /// <summary>
        /// 获取设备第一次安装的时间。
        /// </summary>
        public static System.DateTime GetRegisterTime()
        {
            string str = GameEntry.Setting.GetString(Constant.Setting.UserRegisterTime, "");
            // An empty string means nothing is stored: the time is saved now and the current time
            // returned. This first result keeps seconds, but the stored copy drops them, so later
            // calls return the minute-truncated time.
            if (str.Length == "".Length)
            {
                SetRegisterTime();
                return System.DateTime.Now;
            }
            // Convert.ToDateTime parses with the current culture and throws if the stored text is
            // not a date.
            return System.Convert.ToDateTime(str);
        }
        /// <summary>
        /// 设置设备第一次安装的时间。
        /// </summary>
        public static void SetRegisterTime()
        {
            GameEntry.Setting.SetString(Constant.Setting.UserRegisterTime, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 获取设备最后一次登录的时间
        /// </summary>
        public static System.DateTime? GetLastLoginTime()
        {
            string str = GameEntry.Setting.GetString(Constant.Setting.UserLastLoginTime, "");
            // Returns null until SetLastLoginTime has run once.
            if (str.Length == "".Length)
            {
                return null;
            }
            else
            {
                return System.Convert.ToDateTime(str);
            }
        }
        /// <summary>
        /// 设置设备最后一次登录的时间
        /// </summary>
        public static void SetLastLoginTime()
        {
            GameEntry.Setting.SetString(Constant.Setting.UserLastLoginTime, System.DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            GameEntry.Setting.Save();
        }
        /// <summary>
        /// 清空当次游玩数据
        /// </summary>
        public static void ClearLoginPlayData()
        {
            // Both removals stay unsaved until the next Save.
            GameEntry.Setting.RemoveSetting(Constant.Setting.UserLoginPlayData_Num);
            GameEntry.Setting.RemoveSetting(Constant.Setting.UserLoginPlayData_Time);
        }
        /// <summary>
        /// 获取游玩次数和总时长
        /// </summary>
        public static void GetLoginPlayData(out int playNum, out int playTime)
        {
            playNum = GameEntry.Setting.GetInt(Constant.Setting.UserLoginPlayData_Num, 0);
            playTime = GameEntry.Setting.GetInt(Constant.Setting.UserLoginPlayData_Time, 0);
        }
        /// <summary>
        /// 保存当次游玩次数和总时长
        /// </summary>
        public static void SaveLoginPlayData(int playTime)
        {
            // Each call counts one more play and adds playTime to the running total, and then
            // saves both together.
            int playNum = GameEntry.Setting.GetInt(Constant.Setting.UserLoginPlayData_Num);
            int totalTime = GameEntry.Setting.GetInt(Constant.Setting.UserLoginPlayData_Time);
            playNum += 1;
            totalTime += playTime;
            GameEntry.Setting.SetInt(Constant.Setting.UserLoginPlayData_Num, playNum);
            GameEntry.Setting.SetInt(Constant.Setting.UserLoginPlayData_Time, totalTime);
            GameEntry.Setting.Save();
        }
        public static int GetSignIndex()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.SignIndex, 0);
        }
        public static void SetSignIndex(int index)
        {
            GameEntry.Setting.SetInt(Constant.Setting.SignIndex, index);
            GameEntry.Setting.Save();
        }
        public static string GetSignLastDay()
        {
            // A fresh profile reads this fixed date string, so a caller that parses it sees a day
            // long past.
            return GameEntry.Setting.GetString(Constant.Setting.SignLastDay, "1970/1/1 00:00:00");
        }
        public static void SetSignLastDay(string day)
        {
            GameEntry.Setting.SetString(Constant.Setting.SignLastDay, day);
            GameEntry.Setting.Save();
        }
        public static int GetAddVimTime()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.AddVimTime);
        }
        public static void SetAddVimTime(int addvimtime)
        {
            GameEntry.Setting.SetInt(Constant.Setting.AddVimTime, addvimtime);
            GameEntry.Setting.Save();
        }
        public static int GetYear()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.Year);
        }
        public static int GetMonth()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.Month);
        }
        public static int GetDay()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.Day);
        }
        public static int GetHour()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.Hour);
        }
        public static int GetMinute()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.Minute);
        }
        public static int GetSeconds()
        {
            return GameEntry.Setting.GetInt(Constant.Setting.Second);
        }
        public static void SetYear(int year)
        {
            GameEntry.Setting.SetInt(Constant.Setting.Year, year);
            GameEntry.Setting.Save();
        }
        public static void SetMonth(int month)
        {
            GameEntry.Setting.SetInt(Constant.Setting.Month, month);
            GameEntry.Setting.Save();
        }
        public static void SetDay(int day)
        {
            GameEntry.Setting.SetInt(Constant.Setting.Day, day);
            GameEntry.Setting.Save();
        }
        public static void SetHour(int hour)
        {
            GameEntry.Setting.SetInt(Constant.Setting.Hour, hour);
            GameEntry.Setting.Save();
        }
        public static void SetMinute(int minute)
        {
            GameEntry.Setting.SetInt(Constant.Setting.Minute, minute);
            GameEntry.Setting.Save();
        }
        public static void SetSeconds(int seconds)
        {
            GameEntry.Setting.SetInt(Constant.Setting.Second, seconds);
            GameEntry.Setting.Save();
        }
    }
}
