/*
 * Holds one row of the survival-time table, which maps a time span to a start and end multiplier,
 * filled from either a tab-separated text line or a binary record. GetSurivalTimeSpeedCfg picks
 * the row whose StartTime-to-EndTime span covers the current survival time.
 */
using GameFramework;
using GameFramework.DataTable;
using System;
using System.IO;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 生存时间与怪物攻速倍数对应表
    /// 自动生成，禁止手动修改。
    /// </summary>
    public class DRSurivalTimeSpeed : DataRowBase
    {
        private int m_Id = 0;

        public override int Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// 开始时间
        /// </summary>
        public int StartTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public int EndTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 开始倍数
        /// </summary>
        public float StartXishu
        {
            get;
            private set;
        }

        /// <summary>
        /// 结束倍数
        /// </summary>
        public float EndXishu
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Columns are split on tabs, and each one is stripped of surrounding double quotes.
            string[] columnStrings = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < columnStrings.Length; i++)
            {
                columnStrings[i] = columnStrings[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            // Columns 0 and 2 are skipped, the id is column 1 and the fields start at column 3, so
            // a row needs at least seven columns. For example, columns "", "5", "", "0", "60",
            // "1", "1.5" give Id 5, a span of 0 to 60 and multipliers 1 to 1.5.
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            StartTime = int.Parse(columnStrings[index++]);
            EndTime = int.Parse(columnStrings[index++]);
            StartXishu = float.Parse(columnStrings[index++]);
            EndXishu = float.Parse(columnStrings[index++]);

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, System.Text.Encoding.UTF8))
                {
                    // Binary records carry no skipped columns: the ints are 7-bit encoded and the
                    // multipliers are 4-byte floats, read in exactly this order.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    StartTime = binaryReader.Read7BitEncodedInt32();
                    EndTime = binaryReader.Read7BitEncodedInt32();
                    StartXishu = binaryReader.ReadSingle();
                    EndXishu = binaryReader.ReadSingle();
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
