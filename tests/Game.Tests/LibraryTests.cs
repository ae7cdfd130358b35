// The library jobs: SimpleJSON, tables read as bytes, the table lookups and Parse helpers, the UI item pools, UIFollow.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenriNex;
using SimpleJSON;
using UnityEngine;
using UnityGameFramework.Runtime;
using GameEntry = FenriNex.GameEntry;
using Xunit;

namespace Game.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void JsonParseReadsNestedTextAndRefusesMalformedText()
        {
            JSONNode root = JSON.Parse(" {\"user\": {\"tags\": [7, \"two\", true, null]}, \"text\": \"a\\n\\u0041\\\"\", \"n\": -1.5e3, \"user2\": {}} ");
            JSONNode tags = root["user"]["tags"];
            Assert.Equal(4, tags.Count);
            Assert.Equal("two", tags[1].Value);
            // Literals come back as their text, so true gives true and null gives null.
            Assert.Equal("true", tags[2].Value);
            Assert.Equal("null", tags[3].Value);
            // An index past the end gives null rather than throwing; a missing key also gives
            // null.
            Assert.Null(tags[4]);
            Assert.Equal("a\nA\"", root["text"].Value);
            // A number keeps its source text: -1.5e3 is not turned into -1500.
            Assert.Equal("-1.5e3", root["n"].Value);
            Assert.Equal(0, root["user2"].Count);
            Assert.Null(root["missing"]);
            // Null and empty input, trailing commas, missing separators or colons, unquoted keys,
            // unclosed strings, leading zeros, text after the end, partial literals and unknown
            // escapes each throw FormatException.
            foreach (string bad in new[] { null, "", "{\"a\":1,}", "[1 2]", "{\"a\" 1}", "{a:1}", "\"open", "01", "{} x", "tru", "[1,]", "\"\\q\"" })
            {
                Assert.Throws<FormatException>(() => JSON.Parse(bad));
            }
        }

        // One .bytes row per row class, the fields in the order its bytes parser reads them, and its last field.
        private static readonly (string Table, Action<BinaryWriter> Row, Func<DataTableComponent, object> Last, object Expected)[] ByteRows =
        {
            ("Animation", w => { Int(w, 201); w.Write("hero"); for (int i = 1; i <= 25; i++) Int(w, i * 10); }, t => t.GetDataTable<DRAnimation>().GetDataRow(201).AniDie7, 250),
            ("AttackEffectAnim", w => { Int(w, 202); w.Write("eft"); w.Write("ani"); w.Write("crit"); Int(w, 30); Int(w, 10); w.Write(0.5f); w.Write(1.5f); w.Write(true); w.Write(1.25f); w.Write(true); },
                t => t.GetDataTable<DRAttackEffectAnim>().GetDataRow(202).IsLoop, true),
            ("Avatar", w => { Int(w, 203); w.Write("skin9"); w.Write("ninja"); Int(w, 2); Int(w, 1000); }, t => t.GetDataTable<DRAvatar>().GetDataRow(203).UnlockVal, 1000),
            ("BattleLevel", w => { Int(w, 204); Int(w, 4); Int(w, 2); w.Write("10,20"); Int(w, 6); w.Write("1,2"); w.Write(1.5f); w.Write(2f); w.Write(true); Int(w, 3); w.Write(60f); Int(w, 7); },
                t => t.GetDataTable<DRBattleLevel>().GetDataRow(204).Bgm, 7),
            ("Block", w => { Int(w, 205); w.Write("沙漠"); }, t => t.GetDataTable<DRBlock>().GetDataRow(205).MapName, "沙漠"),
            ("Buff", w => { Int(w, 206); w.Write("buff"); w.Write("ani"); w.Write(2.5f); Int(w, 3); Int(w, 2); w.Write(true); Int(w, 20); Int(w, 10); Int(w, 50); },
                t => t.GetDataTable<DRBuff>().GetDataRow(206).FullDamage, 50),
            ("Building", w => { Int(w, 207); w.Write("100,200"); w.Write("forge"); }, t => t.GetDataTable<DRBuilding>().GetDataRow(207).Name, "forge"),
            ("Enemy", w => { Int(w, 208); w.Write("orc"); Int(w, 500); w.Write(1.5f); Int(w, 9); }, t => t.GetDataTable<DREnemy>().GetDataRow(208).KillCoin, 9),
            ("Flyitem", w => Int(w, 209), t => t.GetDataTable<DRFlyitem>().GetDataRow(209).Id, 209),
            ("Player", w => { Int(w, 210); Int(w, 2); Int(w, 3); Int(w, 40); Int(w, 800); }, t => t.GetDataTable<DRPlayer>().GetDataRow(210).LvUpCost, 800),
            ("PlayerAnim", w => { Int(w, 211); w.Write("hero"); w.Write("atk"); Int(w, 2); Int(w, 30); Int(w, 4); }, t => t.GetDataTable<DRPlayerAnim>().GetDataRow(211).PlaySound, 4),
            ("Scene", w => { Int(w, 212); w.Write("Menu"); w.Write(true); }, t => t.GetDataTable<DRScene>().GetDataRow(212).IsShowLoading, true),
            ("Sign", w => { Int(w, 213); Int(w, 100); Int(w, 5); Int(w, 1); }, t => t.GetDataTable<DRSign>().GetDataRow(213).Special, 1),
            ("Skill", w => Int(w, 214), t => t.GetDataTable<DRSkill>().GetDataRow(214).Id, 214),
            ("Story", w => { Int(w, 215); Int(w, 300); }, t => t.GetDataTable<DRStory>().GetDataRow(215).Level, 300),
            ("SurivalEmyGroup", w => { Int(w, 216); Int(w, 35); }, t => t.GetDataTable<DRSurivalEmyGroup>().GetDataRow(216).GailvWeight, 35),
            ("SurivalTimeSpeed", w => { Int(w, 217); Int(w, 30); Int(w, 60); w.Write(1.2f); w.Write(1.5f); }, t => t.GetDataTable<DRSurivalTimeSpeed>().GetDataRow(217).EndXishu, 1.5f),
            ("UIForm", w => { Int(w, 218); w.Write("Menu.prefab"); w.Write("Default"); w.Write(false); w.Write(true); w.Write("menu_page"); },
                t => t.GetDataTable<DRUIForm>().GetDataRow(218).AutoLogPageName, "menu_page"),
            ("Weapen", w => { Int(w, 219); w.Write("knife2"); w.Write("weapon2"); Int(w, 3); Int(w, 7); Int(w, 200); }, t => t.GetDataTable<DRWeapen>().GetDataRow(219).LvUpCost, 200),
        };

        /// <summary>
        /// Writes the int in 7-bit variable-length form: 30 takes one byte and 201 takes two.
        /// </summary>
        private static void Int(BinaryWriter w, int value)
        {
            w.Write7BitEncodedInt(value);
        }

        [Fact]
        public void EveryRowClassReadsItsBytesTable()
        {
            // NewInstall returns the install folder; only the event, resource and data-table
            // components are added, not a whole started game.
            string folder = TestGame.NewInstall();
            GameObject framework = new GameObject("Framework");
            framework.AddComponent<EventComponent>();
            framework.AddComponent<ResourceComponent>();
            DataTableComponent tables = framework.AddComponent<DataTableComponent>();
            // A rooted asset path is read as it is, so the tables can live in the install's data folder.
            foreach (var t in ByteRows)
            {
                MemoryStream row = new MemoryStream();
                // The row is written to memory first so that its byte length is known.
                // BinaryWriter strings carry a 7-bit length prefix, floats take 4 bytes and bools
                // 1 byte.
                t.Row(new BinaryWriter(row));
                using (BinaryWriter file = new BinaryWriter(File.Create(Path.Combine(folder, t.Table + ".bytes"))))
                {
                    // Each file is the row length as a 7-bit int followed by the row bytes. For
                    // example, the Story row is 215 and 300, each two bytes, so its length is 4.
                    file.Write7BitEncodedInt((int)row.Length);
                    file.Write(row.ToArray());
                }
                tables.LoadDataTable(t.Table, Path.Combine(folder, t.Table + ".bytes"), null);
            }
            // One step is enough for all the loads started in the loop to finish before any row is
            // read.
            Engine.Step();
            foreach (var t in ByteRows)
            {
                // The row's last field is checked, so any field read in the wrong order or at the
                // wrong size would throw it off. Equals on boxed values also compares types, so
                // 250 must come back as an int and 1.5f as a float.
                Assert.True(t.Expected.Equals(t.Last(tables)), t.Table + " read " + t.Last(tables));
            }
        }

        [Fact]
        public void TableLookupsFindTheirShippedRows()
        {
            TestGame.StartToMenu();
            DataTableComponent tables = GameEntry.DataTable;
            // A single-row lookup with an id that has no row gives null.
            Assert.Equal("沙漠", tables.GetBlockCfg(2).MapName);
            Assert.Null(tables.GetBlockCfg(9));
            Assert.Equal(50, tables.GetBuffCfg(5).FullDamage);
            Assert.Equal("150,300,600", tables.GetBuildingCfg(2).Building_Costcoin);
            // This lookup goes by name, here crit, not by id; a name with no row gives null.
            Assert.Equal(2, tables.GetAttackEffectAnimCfg("crit").Id);
            Assert.Null(tables.GetAttackEffectAnimCfg("none"));
            Assert.Equal(1000, tables.GetAvatarCfg(3).UnlockVal);
            // GetStoryCfg returns each row for level 1, ids 1 then 2, and an empty sequence when
            // no row matches.
            Assert.Equal(new[] { 1, 2 }, tables.GetStoryCfg(1).Select(s => s.Id));
            Assert.Empty(tables.GetStoryCfg(2));
            Assert.Equal(2, tables.GetFlyItemCfg(2).Id);
            Assert.Equal(3, tables.GetSkillCfg(3).Id);
            Assert.Null(tables.GetSkillCfg(4));

            // [StartTime, EndTime): the boundary belongs to the next row.
            var speedRows = new Dictionary<float, int> { { 0f, 1 }, { 29.9f, 1 }, { 30f, 2 }, { 59.9f, 2 }, { 60f, 3 }, { 120f, 4 } };
            // 29.9 s is still in row 1 while 30 s is in row 2; 120 s falls in row 4.
            foreach (var pair in speedRows)
            {
                Assert.Equal(pair.Value, tables.GetSurivalTimeSpeedCfg(pair.Key).Id);
            }
            // A time before the first row or past the last one gives null.
            Assert.Null(tables.GetSurivalTimeSpeedCfg(-1f));
            Assert.Null(tables.GetSurivalTimeSpeedCfg(99999f));

            // Weights 50, 30, 20: a roll in [0, 100) below 50 is group 1, below 80 group 2, else group 3.
            UnityEngine.Random.InitState(7);
            // The 400 rolls are drawn with seed 7, then the seed is set again so the picks see the
            // same numbers. The two sequences line up only if each pick takes exactly one
            // Random.Range(0, 100) draw.
            int[] rolls = Enumerable.Range(0, 400).Select(i => UnityEngine.Random.Range(0, 100)).ToArray();
            UnityEngine.Random.InitState(7);
            foreach (int roll in rolls)
            {
                // For example, roll 49 is group 1, 50 and 79 are group 2, and 80 is group 3.
                Assert.Equal(roll < 50 ? 1 : roll < 80 ? 2 : 3, tables.RandomSurivalEmyGroupCfg().Id);
            }
        }

        [Fact]
        public void ParseHelpersReadCommaSeparatedValuesAndRefuseBadOnes()
        {
            // A fifth value is ignored. Each part is parsed as a byte, so 256 overflows and 0.5 is
            // not a number it accepts.
            Assert.Equal(new Color32(255, 0, 128, 64), DataTableExtension.ParseColor32("255,0,128,64,9"));
            Assert.Throws<OverflowException>(() => DataTableExtension.ParseColor32("256,0,0,0"));
            Assert.Throws<FormatException>(() => DataTableExtension.ParseColor32("0.5,0,0,0"));
            Assert.Equal(new Color(0.5f, 1f, 0f, 0.25f), DataTableExtension.ParseColor("0.5,1,0,0.25,7"));
            // ParseColor reads floats; with three parts the fourth index falls past the end of the
            // split array.
            Assert.Throws<IndexOutOfRangeException>(() => DataTableExtension.ParseColor("1,1,1"));
            Assert.Equal(new Quaternion(0.5f, 0f, -0.5f, 1f), DataTableExtension.ParseQuaternion("0.5,0,-0.5,1"));
            Rect rect = DataTableExtension.ParseRect("1,2,30,40");
            Assert.Equal(new[] { 1f, 2f, 30f, 40f }, new[] { rect.x, rect.y, rect.width, rect.height });
            Assert.Equal(new Vector2(1.5f, -2f), DataTableExtension.ParseVector2("1.5,-2"));
            Assert.Equal(new Vector3(1f, 2f, 3f), DataTableExtension.ParseVector3("1,2,3"));
            Assert.Equal(new Vector4(1f, 2f, 3f, 4f), DataTableExtension.ParseVector4("1,2,3,4"));
            // A part that is not a number throws FormatException; too few parts throw
            // IndexOutOfRangeException.
            Assert.Throws<FormatException>(() => DataTableExtension.ParseVector3("1,x,3"));
            Assert.Throws<IndexOutOfRangeException>(() => DataTableExtension.ParseVector4("1,2,3"));
        }

        [Fact]
        public void HeadAndHPSlotItemsAreSpawnedAndHandedOutAgainAfterUnspawn()
        {
            TestGame.StartToMenu();
            UIObjectPoolComponent pool = GameEntry.UIObjectPool;
            Transform bars = new GameObject("Bars").transform;
            // Bars is scaled by 2, so a local scale of one on a spawned item shows that the
            // parent's scale did not carry over.
            bars.localScale = new Vector3(2f, 2f, 2f);

            UIItemBase head = pool.SpawnHead(bars);
            UIItemBase other = pool.SpawnHead();
            Assert.NotSame(head, other);
            Assert.Same(bars, head.transform.parent);
            // With no parent given, the head goes under UIObjectRoot.
            Assert.Equal("UIObjectRoot", other.transform.parent.name);
            Assert.Equal(Vector3.one, head.transform.localScale);
            Assert.Contains("Bars/Head(Clone)", Engine.Screen());
            // The head's scale is changed before unspawning to see whether reuse resets it.
            head.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            pool.UnspawnHead(head);
            Assert.DoesNotContain("Bars/Head(Clone)", Engine.Screen());
            // The same head comes back, active, and keeps its 0.5 scale, so heads are not rescaled
            // when reused.
            Assert.Same(head, pool.SpawnHead(bars));
            Assert.True(head.gameObject.activeSelf);
            Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), head.transform.localScale);

            UIItemBase slot = pool.SpawnHPSlot(bars);
            Assert.Same(bars, slot.transform.parent);
            Assert.Equal(Vector3.one, slot.transform.localScale);
            slot.transform.localScale = new Vector3(3f, 3f, 3f);
            pool.UnspawnHPSlot(slot);
            Assert.False(slot.gameObject.activeSelf);
            Assert.Same(slot, pool.SpawnHPSlot(bars));
            Assert.True(slot.gameObject.activeSelf);
            // HP slots differ from heads: a reused slot has its scale set to one again.
            Assert.Equal(Vector3.one, slot.transform.localScale);
            // With the one free slot already taken, the next spawn makes a new item.
            Assert.NotSame(slot, pool.SpawnHPSlot(bars));
        }

        [Fact]
        public void UIFollowKeepsItsRectAtTheTargetsScreenPointPlusOffset()
        {
            TestGame.NewInstall();
            // The expected points come from this same camera, so the test does not depend on its
            // projection.
            Camera camera = TestGame.MainCamera(new Vector3(1f, 2f, -10f));
            Transform target = new GameObject("Target").transform;
            target.position = new Vector3(3f, 4f, 0f);
            GameObject bar = new GameObject("Bar");
            RectTransform rect = bar.AddComponent<RectTransform>();
            UIFollow follow = bar.AddComponent<UIFollow>();
            follow.followTarget = target;
            // The offset is added in world space before projecting: (3, 4, 0) + (0, 1, 0) = (3, 5,
            // 0).
            follow.offset = new Vector3(0f, 1f, 0f);
            follow.m_camera = Camera.main;

            // One step lets UIFollow update the bar's position.
            Engine.Step();
            Vector3 screen = camera.WorldToScreenPoint(new Vector3(3f, 5f, 0f));
            // The screen point's depth is dropped, so the rect sits at z 0.
            Assert.Equal(new Vector3(screen.x, screen.y, 0f), rect.position);
            target.position = new Vector3(-2f, 0f, 0f);
            Engine.Step();
            // After the target moves, the next step follows it: (-2, 0, 0) plus the offset gives
            // the point that is projected.
            screen = camera.WorldToScreenPoint(new Vector3(-2f, 1f, 0f));
            Assert.Equal(new Vector3(screen.x, screen.y, 0f), rect.position);
        }
    }
}
