// The rules the jobs rest on: SettingUtility's stored play data, Globe's user id and screen sizes, Utils' helpers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FenriNex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Checks the stored-data rules through SettingUtility, Globe and Utils directly, each on a
    /// game freshly started to the menu or on no game at all.
    /// </summary>
    public class RuleTests
    {
        // A new process starts with Globe's cached values unset.
        private static void ForgetGlobeCache()
        {
            // Each test run shares one process, so the statics are reset by reflection. The two
            // size fields are set to a boxed 0f and so must be float.
            foreach (string field in new[] { "m_UserId", "m_WorldWidth", "m_WorldHeight" })
            {
                FieldInfo f = typeof(Globe).GetField(field, BindingFlags.NonPublic | BindingFlags.Static);
                f.SetValue(null, f.FieldType == typeof(string) ? null : (object)0f);
            }
        }

        [Fact]
        public void SettingsKeepStarsReviveDataSkillSlotsTimesAndPlayData()
        {
            TestGame.StartToMenu();
            // With no stars saved the list still has one entry of 0.
            Assert.Equal(new[] { 0 }, SettingUtility.GetLevelStarList());
            Assert.Equal(0, SettingUtility.GetLevelStar(3));
            SettingUtility.SetLevelStar(1, 3);
            SettingUtility.SetLevelStar(2, 2);
            SettingUtility.SetLevelStar(4, 1);
            // Level n sits at index n - 1: setting level 4 also fills the unset level 3 with 0.
            Assert.Equal(new[] { 3, 2, 0, 1 }, SettingUtility.GetLevelStarList());
            // A later call replaces the stars even when it lowers them (2 becomes 1).
            SettingUtility.SetLevelStar(2, 1);
            Assert.Equal(new[] { 3, 1, 0, 1 }, SettingUtility.GetLevelStarList());
            Assert.Equal(1, SettingUtility.GetLevelStar(4));
            // A level past the end of the list reads 0 instead of throwing.
            Assert.Equal(0, SettingUtility.GetLevelStar(5));
            // Level 0 would be index -1 and throws.
            Assert.Throws<IndexOutOfRangeException>(() => SettingUtility.GetLevelStar(0));

            Assert.Null(SettingUtility.GetFuhuoData());
            Assert.False(SettingUtility.IsFuhuoUsed());
            SettingUtility.SetFuhuoData(3, 120, 7);
            Assert.Equal(new[] { 3, 120, 7 }, SettingUtility.GetFuhuoData());
            Assert.True(SettingUtility.IsFuhuoUsed());
            SettingUtility.SetLevelFighting(5);
            Assert.Equal(5, SettingUtility.GetLevelFighting());
            // Changing the fighting level clears the revive data.
            Assert.Null(SettingUtility.GetFuhuoData());
            Assert.False(SettingUtility.IsFuhuoUsed());
            GameEntry.Setting.SetString(Constant.ProcedureData.FightFuhuoData, "");
            Assert.Null(SettingUtility.GetFuhuoData());
            // A stored value that gives no data still counts as used, so IsFuhuoUsed looks at
            // whether the key is stored, not at the data.
            Assert.True(SettingUtility.IsFuhuoUsed());

            // Slot 0 is open without ever being unlocked.
            Assert.True(SettingUtility.IsUnlockSkillSlot(0));
            Assert.False(SettingUtility.IsUnlockSkillSlot(1));
            SettingUtility.UnlockSkillSlot(1);
            Assert.True(SettingUtility.IsUnlockSkillSlot(1));
            Assert.False(SettingUtility.IsUnlockSkillSlot(2));
            string slot2 = string.Format(Constant.Setting.SkillSlotUnlock, 2);
            // A time two minutes in the past, in this format, still leaves slot 2 locked.
            GameEntry.Setting.SetString(slot2, DateTime.Now.AddMinutes(-2).ToString("yyyy-MM-dd HH:mm"));
            Assert.False(SettingUtility.IsUnlockSkillSlot(2));
            // A value that is no time reads as locked instead of throwing.
            GameEntry.Setting.SetString(slot2, "soon");
            Assert.False(SettingUtility.IsUnlockSkillSlot(2));

            // The app counts as newly installed only until the register time is first read.
            Assert.True(SettingUtility.IsAppInstall());
            Assert.Null(SettingUtility.GetLastLoginTime());
            DateTime before = DateTime.Now.AddMinutes(-1);
            DateTime registered = SettingUtility.GetRegisterTime();
            Assert.False(SettingUtility.IsAppInstall());
            // A second read is no later than the first, so the first read stored the time.
            Assert.InRange(SettingUtility.GetRegisterTime(), before, registered);
            SettingUtility.SetLastLoginTime();
            Assert.InRange(SettingUtility.GetLastLoginTime().Value, before, DateTime.Now);

            SettingUtility.SaveLoginPlayData(30);
            SettingUtility.SaveLoginPlayData(45);
            int playNum, playTime;
            SettingUtility.GetLoginPlayData(out playNum, out playTime);
            // Sessions add up: a count of 2 and 30 + 45 = 75 seconds.
            Assert.Equal((2, 75), (playNum, playTime));
            SettingUtility.ClearLoginPlayData();
            SettingUtility.GetLoginPlayData(out playNum, out playTime);
            Assert.Equal((0, 0), (playNum, playTime));
        }

        [Fact]
        public void GlobeKeepsTheUserIdAcrossRestartsAndMeasuresTheWorldScreen()
        {
            // Clearing the cache first makes the user id come from this launch and not from an
            // earlier test.
            ForgetGlobeCache();
            try
            {
                TestGame.StartToMenu();
                // With no id saved, the device identifier is used.
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, SettingUtility.GetUserId());
                Assert.Equal("Android", Globe.PlatformType);
                SettingUtility.SetUserId("user-42");
                ForgetGlobeCache();
                TestGame.StartToMenu(newInstall: false);
                // The cache was cleared before the restart, so this id comes from the saved
                // settings.
                Assert.Equal("user-42", Globe.UserId);

                // No main camera: nothing is measured, so the next read measures again.
                ForgetGlobeCache();
                TestGame.NewInstall();
                // NewInstall leaves no main camera, so the read throws.
                Assert.Throws<NullReferenceException>(() => Globe.WorldWidth);
                Camera camera = TestGame.MainCamera(new Vector3(3f, 1f, -10f));
                camera.orthographicSize = 4f;
                // Screen 1080 x 1920: the height is twice the size, the width that times 1080 / 1920.
                Assert.Equal(4.5f, Globe.WorldWidth, 4);
                Assert.Equal(8f, Globe.WorldHeight, 4);
            }
            finally
            {
                // Later tests measure with their own camera.
                ForgetGlobeCache();
            }
        }

        [Fact]
        public void UtilsHashSplitJoinPickShuffleReadVersionsAndClearChildren()
        {
            // The digests are lowercase hex of 32 characters. The non-ASCII input pins down which
            // byte encoding is hashed.
            Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", Utils.Md5(""));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Utils.Md5("abc"));
            Assert.Equal("a7bac2239fcdcb3a067903d8077c4a07", Utils.Md5("中文"));

            Assert.Equal(new[] { 3, 0, -12 }, Utils.String2IntArr("3,0,-12", ','));
            // Empty or null input gives null, not an empty array.
            Assert.Null(Utils.String2IntArr("", ','));
            Assert.Null(Utils.String2IntArr(null, ','));
            // An empty piece between separators is parsed as a number and fails.
            Assert.Throws<FormatException>(() => Utils.String2IntArr("1,,2", ','));
            Assert.Equal(new List<int> { 4, 5 }, Utils.String2IntList("4;5", ';'));
            // Unlike the array form, the list form gives an empty list for empty input.
            Assert.Empty(Utils.String2IntList("", ','));
            Assert.Throws<FormatException>(() => Utils.String2IntList("4,x", ','));
            // There is no trailing separator, and an empty list gives "".
            Assert.Equal("1,20,3", Utils.IntList2String(new List<int> { 1, 20, 3 }, ','));
            Assert.Equal("", Utils.IntList2String(new List<int>(), ','));

            // Weights {1, 0, 3}: a roll of 0 is index 0, 1 to 3 index 2; a zero weight is never picked.
            UnityEngine.Random.InitState(3);
            // The rolls are recorded with seed 3 and the seed is set again, so GetRandomIndex must
            // draw exactly one Range(0, 4) per call, 4 being the weight sum, for each expected
            // index to line up.
            int[] rolls = Enumerable.Range(0, 200).Select(i => UnityEngine.Random.Range(0, 4)).ToArray();
            UnityEngine.Random.InitState(3);
            foreach (int roll in rolls)
            {
                Assert.Equal(roll == 0 ? 0 : 2, Utils.GetRandomIndex(new[] { 1, 0, 3 }));
            }
            // With all weights zero, index 0 is returned.
            Assert.Equal(0, Utils.GetRandomIndex(new[] { 0, 0 }));

            List<int> list = Enumerable.Range(1, 8).ToList();
            List<List<int>> shuffles = Enumerable.Range(0, 5).Select(i => Utils.RandomSortList(list)).ToList();
            // Shuffling returns new lists and leaves the input in order.
            Assert.Equal(Enumerable.Range(1, 8), list);
            Assert.All(shuffles, s => Assert.Equal(list, s.OrderBy(x => x)));
            // Each shuffle holds the same eight numbers, and at least two of the five orders
            // differ.
            Assert.True(shuffles.Select(s => string.Join(",", s)).Distinct().Count() > 1);

            Assert.Equal(123, "1.2.3".ToVersionCode());
            // The digits are joined, so "1.10" and "11.0" both give 110.
            Assert.Equal(110, "1.10".ToVersionCode());
            Assert.Equal(110, "11.0".ToVersionCode());
            Assert.Throws<FormatException>(() => "1.2.b".ToVersionCode());

            // Inactive children go too; the parent stays.
            Engine.Reset();
            Transform parent = new GameObject("Parent").transform;
            new GameObject("Shown").transform.SetParent(parent);
            GameObject hidden = new GameObject("Hidden");
            hidden.transform.SetParent(parent);
            hidden.SetActive(false);
            Utils.DestroyAllChildren(parent);
            // Unity destroys objects at the end of a frame, so one step is needed before the count
            // drops.
            Engine.Step();
            Assert.Equal(0, parent.childCount);
            // Unity's == reports a destroyed object as null, so this shows the parent itself was
            // kept.
            Assert.True(parent != null);
        }
    }
}
