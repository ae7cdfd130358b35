using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 七日签到。
    /// </summary>
    public class DRSign : DataRowBase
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
        /// 奖励金币。
        /// (dataColumn)
        /// </summary>
        public int Coin
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励体力。
        /// (dataColumn)
        /// </summary>
        public int Spirit
        {
            get;
            private set;
        }

        /// <summary>
        /// 奖励后的刀圈数。
        /// (dataColumn)
        /// </summary>
        public int Special
        {
            get;
            private set;
        }

        /// <summary>
        /// The text row has 6 columns: skipped, id, skipped, then Coin, Spirit, Special. Id is the
        /// sign-in day, from 1 to 7.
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
            Coin = int.Parse(dataRowSplits[index++]);
            Spirit = int.Parse(dataRowSplits[index++]);
            Special = int.Parse(dataRowSplits[index++]);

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
                    Coin = binaryReader.Read7BitEncodedInt32();
                    Spirit = binaryReader.Read7BitEncodedInt32();
                    Special = binaryReader.Read7BitEncodedInt32();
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
