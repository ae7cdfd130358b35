/*
 * Holds one row of a weighted monster-group data table. The framework calls one of the two
 * ParseDataRow overloads, for text or binary rows. Each fills the id and the draw weight in the
 * same order, then calls GeneratePropertyArray.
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
    /// 生存模式怪物组。
    /// </summary>
    public class DRSurivalEmyGroup : DataRowBase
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
        /// 抽取权重。
        /// (dataColumn)
        /// </summary>
        public int GailvWeight
        {
            get;
            private set;
        }

        /// <summary>
        /// The text row has 4 columns: skipped, id, skipped, then GailvWeight.
        /// </summary>
        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // After the split, every cell is trimmed. Cells such as ["", "3", "x", "20"] give id 3
            // and weight 20. A cell that is not an integer makes int.Parse throw, and fewer than
            // four cells throws IndexOutOfRangeException.
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;

            // The steps skip cell 0, read the id from cell 1, skip cell 2, and read the weight
            // from cell 3.
            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            index++;
            GailvWeight = int.Parse(dataRowSplits[index++]);

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// The binary row is the 7-bit id, then the same fields in the same order.
        /// </summary>
        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            // The stream covers only this row's slice of the byte array and is read-only.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // Reading the two fields in the other order would swap the id and the weight.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    GailvWeight = binaryReader.Read7BitEncodedInt32();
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
