/*
 * Holds one row of the avatar table: an Id, the Skin and Name strings, and two integers,
 * UnlockType and UnlockVal. It is filled from either a text line or a binary slice with the
 * columns in the same order, and nothing is derived after parsing.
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
    /// 头像。
    /// </summary>
    public class DRAvatar : DataRowBase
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
        /// 皮肤名字。
        /// (dataColumn)
        /// </summary>
        public string Skin
        {
            get;
            private set;
        }

        /// <summary>
        /// 头像名字。
        /// (dataColumn)
        /// </summary>
        public string Name
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取条件。
        /// (dataColumn)
        /// </summary>
        public int UnlockType
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取条件数值。
        /// (dataColumn)
        /// </summary>
        public int UnlockVal
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Fields 0 and 2 are skipped, so the row needs at least 7 fields: Id at 1, Skin at 3,
            // Name at 4, UnlockType at 5 and UnlockVal at 6.
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            
            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            index++;
            Skin = dataRowSplits[index++];
            Name = dataRowSplits[index++];
            // int.Parse throws on empty or non-numeric text, so neither unlock cell can be left
            // blank.
            UnlockType = int.Parse(dataRowSplits[index++]);
            UnlockVal = int.Parse(dataRowSplits[index++]);

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // The binary order matches the text columns without the two skipped fields:
                    // Id, Skin, Name, UnlockType, UnlockVal.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    Skin = binaryReader.ReadString();
                    Name = binaryReader.ReadString();
                    UnlockType = binaryReader.Read7BitEncodedInt32();
                    UnlockVal = binaryReader.Read7BitEncodedInt32();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// Empty here, so the call at the end of each parse does nothing.
        /// </summary>
        private void GeneratePropertyArray()
        {

        }
    }
}
