/*
 * Holds one row of the building table: an Id and two strings, Building_Costcoin and Name. It is
 * filled from a text line or a binary slice in the same column order.
 */
using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 建筑。
    /// </summary>
    public class DRBuilding : DataRowBase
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
        /// 消费金币。
        /// (dataColumn)
        /// </summary>
        public string Building_Costcoin
        {
            get;
            private set;
        }

        /// <summary>
        /// 建筑名。
        /// (dataColumn)
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Fields 0 and 2 are skipped, so the row needs at least 5 fields: Id at 1,
            // Building_Costcoin at 3 and Name at 4.
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            
            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            index++;
            // Building_Costcoin is stored as the trimmed text; it is not parsed into a number
            // here.
            Building_Costcoin = dataRowSplits[index++];
            Name = dataRowSplits[index++];
            
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    // In the binary slice both strings are length-prefixed UTF-8, following the
                    // 7-bit encoded Id.
                    Building_Costcoin = binaryReader.ReadString();
                    Name = binaryReader.ReadString();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// Empty, so the call after each parse has no effect.
        /// </summary>
        private void GeneratePropertyArray()
        {

        }
    }
}
