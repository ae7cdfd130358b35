using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 角色等级。
    /// </summary>
    public class DRPlayer : DataRowBase
    {
        private int m_Id;

        public override int Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// 角色类型。
        /// (dataColumn)
        /// </summary>
        public int Type
        {
            get;
            private set;
        }

        /// <summary>
        /// 等级。
        /// (dataColumn)
        /// </summary>
        public int Level
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击力。
        /// (dataColumn)
        /// </summary>
        public int Attack
        {
            get;
            private set;
        }

        /// <summary>
        /// 升级所需金币。
        /// (dataColumn)
        /// </summary>
        public int LvUpCost
        {
            get;
            private set;
        }

        /// <summary>
        /// The text row has 7 columns: skipped, id, skipped, then Type, Level, Attack, LvUpCost. Rows
        /// are looked up by (Level, Type), not by Id.
        /// </summary>
        public override bool ParseDataRow(string dataRowString, object userData)
        {
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;

            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            index++;
            Type = int.Parse(dataRowSplits[index++]);
            Level = int.Parse(dataRowSplits[index++]);
            Attack = int.Parse(dataRowSplits[index++]);
            LvUpCost = int.Parse(dataRowSplits[index++]);

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// The binary row is the 7-bit id, then the same fields in the same order.
        /// </summary>
        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    Type = binaryReader.Read7BitEncodedInt32();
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
