/*
 * Holds one weapon upgrade row: two asset names, level, attack bonus and upgrade cost, filled from
 * either a tab-separated line or a binary record. GetWeaponCfg looks rows up by Id using the
 * weapon level, so in that lookup Id serves as the level key.
 */
using GameFramework;
using GameFramework.DataTable;
using System;
using System.IO;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 武器升级表
    /// 自动生成，禁止手动修改。
    /// </summary>
    public class DRWeapen : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get
            {
                return m_Id;
            }
        }

        public string ShowWeaponAssetName
        {
            get;
            private set;
        }

        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 等级
        /// </summary>
        public int Level
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击力加成
        /// </summary>
        public int Attack
        {
            get;
            private set;
        }

        /// <summary>
        /// 升级所需金币
        /// </summary>
        public int LvUpCost
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            index++;
            // Column 1 is the id, columns 0 and 2 are skipped and the fields start at column 3, so
            // eight columns are needed. A non-numeric int column throws FormatException.
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            ShowWeaponAssetName = columnStrings[index++];
            AssetName = columnStrings[index++];
            Level = int.Parse(columnStrings[index++]);
            Attack = int.Parse(columnStrings[index++]);
            LvUpCost = int.Parse(columnStrings[index++]);

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, System.Text.Encoding.UTF8))
                {
                    // Binary layout is a 7-bit encoded id, two length-prefixed UTF-8 strings, then
                    // level, attack and cost as 7-bit encoded ints, in this order.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    ShowWeaponAssetName = binaryReader.ReadString();
                    AssetName = binaryReader.ReadString();
                    Level = binaryReader.Read7BitEncodedInt32();
                    Attack = binaryReader.Read7BitEncodedInt32();
                    LvUpCost = binaryReader.Read7BitEncodedInt32();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        private void GeneratePropertyArray()
        {
          
        }
    }
}
