using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 角色动作。
    /// </summary>
    public class DRPlayerAnim : DataRowBase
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
        /// 角色资源名。
        /// (dataColumn)
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 动作类型：idle、run、inj、die。
        /// (dataColumn)
        /// </summary>
        public string AnimType
        {
            get;
            private set;
        }

        /// <summary>
        /// 动作编号，0 表示无编号。
        /// (dataColumn)
        /// </summary>
        public int AnimNO
        {
            get;
            private set;
        }

        /// <summary>
        /// 抽取权重。
        /// (dataColumn)
        /// </summary>
        public int UseGailv
        {
            get;
            private set;
        }

        /// <summary>
        /// 音效编号，0 表示不播放。
        /// (dataColumn)
        /// </summary>
        public int PlaySound
        {
            get;
            private set;
        }

        /// <summary>
        /// The text row has 8 columns: skipped, id, skipped, then AssetName, AnimType, AnimNO,
        /// UseGailv, PlaySound. PlayerBase plays "ani_" + AnimType + AnimNO (no number when AnimNO is
        /// 0), picked by UseGailv among the rows of one AssetName and AnimType.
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
            AnimType = dataRowSplits[index++];
            AnimNO = int.Parse(dataRowSplits[index++]);
            UseGailv = int.Parse(dataRowSplits[index++]);
            PlaySound = int.Parse(dataRowSplits[index++]);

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
                    AnimType = binaryReader.ReadString();
                    AnimNO = binaryReader.Read7BitEncodedInt32();
                    UseGailv = binaryReader.Read7BitEncodedInt32();
                    PlaySound = binaryReader.Read7BitEncodedInt32();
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
