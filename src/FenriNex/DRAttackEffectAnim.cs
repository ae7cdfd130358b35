/*
 * Holds one row of the attack effect table: an Id, three strings (AssetName, AnimName, EftType),
 * the integers PlayerGailv and EmyGailv, two float offsets, an IsFullScreen flag, a float Scale
 * and an IsLoop flag. Either the text or the binary ParseDataRow overload fills it, both reading
 * the same columns in the same order, and nothing further is derived.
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
    /// 攻击特效。
    /// </summary>
    public class DRAttackEffectAnim : DataRowBase
    {
        /// <summary>
        /// Backing value for Id; only the two parse overloads write it.
        /// </summary>
        private int m_Id;

        public override int Id
        {
            get
            {
                return m_Id;
            }
        }

        /// <summary>
        /// 资源名。
        /// (dataColumn)
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 动画名。
        /// (dataColumn)
        /// </summary>
        public string AnimName
        {
            get;
            private set;
        }

        /// <summary>
        /// 特效类型。
        /// (dataColumn)
        /// </summary>
        public string EftType
        {
            get;
            private set;
        }

        /// <summary>
        /// 映射玩家概率。
        /// (dataColumn)
        /// </summary>
        public int PlayerGailv
        {
            get;
            private set;
        }

        /// <summary>
        /// 映射怪物概率。
        /// (dataColumn)
        /// </summary>
        public int EmyGailv
        {
            get;
            private set;
        }

        /// <summary>
        /// X轴偏移。
        /// (dataColumn)
        /// </summary>
        public float OffsetX
        {
            get;
            private set;
        }

        /// <summary>
        /// Y轴偏移。
        /// (dataColumn)
        /// </summary>
        public float OffsetY
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否全屏。
        /// (dataColumn)
        /// </summary>
        public bool IsFullScreen
        {
            get;
            private set;
        }

        /// <summary>
        /// 缩放系数。
        /// (dataColumn)
        /// </summary>
        public float Scale
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否循环播放。
        /// (dataColumn)
        /// </summary>
        public bool IsLoop
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Fields 0 and 2 are skipped and the last value, IsLoop, sits at field 12, so a text
            // row needs at least 13 fields or indexing throws.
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
            AnimName = dataRowSplits[index++];
            EftType = dataRowSplits[index++];
            PlayerGailv = int.Parse(dataRowSplits[index++]);
            EmyGailv = int.Parse(dataRowSplits[index++]);
            // float.Parse follows the current culture's number format, so the decimal separator it
            // expects depends on the running machine's culture settings.
            OffsetX = float.Parse(dataRowSplits[index++]);
            OffsetY = float.Parse(dataRowSplits[index++]);
            // bool.Parse accepts only True or False, in any letter case and with surrounding
            // whitespace ignored. Text such as 1 or 0 throws FormatException.
            IsFullScreen = bool.Parse(dataRowSplits[index++]);
            Scale = float.Parse(dataRowSplits[index++]);
            IsLoop = bool.Parse(dataRowSplits[index++]);

            // GeneratePropertyArray has an empty body in this class, so this call changes nothing;
            // the row is complete after the assignments above.
            GeneratePropertyArray();
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            // Reads from a read-only stream over just this row's slice. Offsets and Scale are
            // 4-byte floats and the two flags single bytes, so a short slice throws
            // EndOfStreamException.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // Unlike the text path there are no skipped fields; the Id is the first value.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    AssetName = binaryReader.ReadString();
                    AnimName = binaryReader.ReadString();
                    EftType = binaryReader.ReadString();
                    PlayerGailv = binaryReader.Read7BitEncodedInt32();
                    EmyGailv = binaryReader.Read7BitEncodedInt32();
                    OffsetX = binaryReader.ReadSingle();
                    OffsetY = binaryReader.ReadSingle();
                    // ReadBoolean reads one byte and treats any non-zero value as true.
                    IsFullScreen = binaryReader.ReadBoolean();
                    Scale = binaryReader.ReadSingle();
                    IsLoop = binaryReader.ReadBoolean();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// Empty: this table has no numbered column groups to gather into arrays.
        /// </summary>
        private void GeneratePropertyArray()
        {

        }
    }
}
