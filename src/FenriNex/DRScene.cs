using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 场景。
    /// </summary>
    public class DRScene : DataRowBase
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
        /// 场景资源名。
        /// (dataColumn)
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否显示加载界面。
        /// (dataColumn)
        /// </summary>
        public bool IsShowLoading
        {
            get;
            private set;
        }

        /// <summary>
        /// The text row has 5 columns: skipped, id, skipped, then AssetName, IsShowLoading. Id is the
        /// SceneId. bool.Parse accepts only "True" or "False" in any letter case.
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
            AssetName = dataRowSplits[index++];
            IsShowLoading = bool.Parse(dataRowSplits[index++]);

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
                    AssetName = binaryReader.ReadString();
                    IsShowLoading = binaryReader.ReadBoolean();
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
