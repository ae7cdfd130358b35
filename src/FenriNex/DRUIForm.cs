/*
 * Holds one UI form row: asset name, UI group, multi-instance flag, pause-covered flag and a page
 * name for automatic logging. It is parsed from either a tab-separated line or a binary record,
 * and both parsers fill the same properties in the same order.
 */
using GameFramework;
using GameFramework.DataTable;
using System;
using System.IO;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// UI界面
    /// 自动生成，禁止手动修改。
    /// </summary>
    public class DRUIForm : DataRowBase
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
        /// 界面资源名称
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 界面所属的UI组的名称
        /// </summary>
        public string UIGroupName
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否允许多实例
        /// </summary>
        public bool AllowMultiInstance
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否暂停被其覆盖的界面
        /// </summary>
        public bool PauseCoveredUIForm
        {
            get;
            private set;
        }

        /// <summary>
        /// 自动打点后的页面名称
        /// </summary>
        public string AutoLogPageName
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
            // Columns 0 and 2 are skipped and column 1 is the id. The five fields follow from
            // column 3, so eight columns are needed.
            index++;
            m_Id = int.Parse(columnStrings[index++]);
            index++;
            AssetName = columnStrings[index++];
            UIGroupName = columnStrings[index++];
            // bool.Parse accepts "True" or "False" in any letter case; any other text throws
            // FormatException and the row fails.
            AllowMultiInstance = bool.Parse(columnStrings[index++]);
            PauseCoveredUIForm = bool.Parse(columnStrings[index++]);
            AutoLogPageName = columnStrings[index++];

            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, System.Text.Encoding.UTF8))
                {
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    // ReadString expects a length-prefixed string, decoded here as UTF-8. Each
                    // bool is a single byte, and the field order must match the record exactly.
                    AssetName = binaryReader.ReadString();
                    UIGroupName = binaryReader.ReadString();
                    AllowMultiInstance = binaryReader.ReadBoolean();
                    PauseCoveredUIForm = binaryReader.ReadBoolean();
                    AutoLogPageName = binaryReader.ReadString();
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
