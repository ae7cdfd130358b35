/*
 * Holds one row of the skill data table, read from a text row or a binary row. In both forms only
 * the id is kept, after which GeneratePropertyArray runs and true is returned. A malformed row
 * throws rather than reporting false.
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
    /// 技能。
    /// </summary>
    public class DRSkill : DataRowBase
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
        /// The text row has 3 columns: skipped, id and a skipped note. Only the id is kept.
        /// </summary>
        public override bool ParseDataRow(string dataRowString, object userData)
        {
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                // Trimming with DataTrimSeparators strips padding from every cell before any of
                // them is parsed.
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;

            index++;
            // Cell 1 holds the id. A missing cell throws an index exception, and a non-numeric one
            // makes int.Parse throw.
            m_Id = int.Parse(dataRowSplits[index++]);
            // This skips the note cell. The index is not read again afterwards.
            index++;

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// The binary row holds only the 7-bit id.
        /// </summary>
        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // The id is the only value in the row, so any further bytes in the range are
                    // ignored.
                    m_Id = binaryReader.Read7BitEncodedInt32();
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
