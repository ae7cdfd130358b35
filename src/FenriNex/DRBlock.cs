/*
 * Holds one row of the map table, just an Id and a MapName, read either from a separated text line
 * or from a binary slice.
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
    /// 地图配置表。
    /// </summary>
    public class DRBlock : DataRowBase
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
        /// 地图名称。
        /// (dataColumn)
        /// </summary>
        public string MapName
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Fields 0 and 2 are skipped, so Id comes from field 1 and MapName from field 3. A row
            // with fewer than 4 fields throws IndexOutOfRangeException.
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            
            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            index++;
            MapName = dataRowSplits[index++];
            
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // The binary slice holds only the 7-bit encoded Id followed by the
                    // length-prefixed MapName.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    MapName = binaryReader.ReadString();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// Empty, so parsing ends with the assignments above.
        /// </summary>
        private void GeneratePropertyArray()
        {

        }
    }
}
