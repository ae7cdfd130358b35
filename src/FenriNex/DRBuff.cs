/*
 * Holds one row of the buff table: an Id, the AssetName and AnimName strings, KeepTime as a float,
 * the integers ShieldVal, FrozenTime, RecoveryHP, FightBack and FullDamage, and an
 * AttackNoDistance flag. Both parse overloads read these columns in the same order and derive
 * nothing further.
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
    /// 产生的效果。
    /// </summary>
    public class DRBuff : DataRowBase
    {
        /// <summary>
        /// Backing value for Id; only the parse overloads set it.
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
        /// 持续时间。
        /// (dataColumn)
        /// </summary>
        public float KeepTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 护盾抵挡次数。
        /// (dataColumn)
        /// </summary>
        public int ShieldVal
        {
            get;
            private set;
        }

        /// <summary>
        /// 冰冻持续时间。
        /// (dataColumn)
        /// </summary>
        public int FrozenTime
        {
            get;
            private set;
        }

        /// <summary>
        /// 无限攻击。
        /// (dataColumn)
        /// </summary>
        public bool AttackNoDistance
        {
            get;
            private set;
        }

        /// <summary>
        /// 回血。
        /// (dataColumn)
        /// </summary>
        public int RecoveryHP
        {
            get;
            private set;
        }

        /// <summary>
        /// 反击。
        /// (dataColumn)
        /// </summary>
        public int FightBack
        {
            get;
            private set;
        }

        /// <summary>
        /// 满级全体伤害。
        /// (dataColumn)
        /// </summary>
        public int FullDamage
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Fields 0 and 2 are skipped; the ten values read sit at field 1 and fields 3 to 11,
            // so a text row needs at least 12 fields.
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
            // KeepTime goes through float.Parse, so 1.5 is allowed. FrozenTime below uses
            // int.Parse and rejects the same fractional text with FormatException.
            KeepTime = float.Parse(dataRowSplits[index++]);
            ShieldVal = int.Parse(dataRowSplits[index++]);
            FrozenTime = int.Parse(dataRowSplits[index++]);
            // bool.Parse accepts True or False in any letter case; other text throws.
            AttackNoDistance = bool.Parse(dataRowSplits[index++]);
            RecoveryHP = int.Parse(dataRowSplits[index++]);
            FightBack = int.Parse(dataRowSplits[index++]);
            FullDamage = int.Parse(dataRowSplits[index++]);

            GeneratePropertyArray();
            // True on every path that completes; bad cells throw instead.
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // The binary order matches the text columns minus the skipped fields. KeepTime
                    // is a 4-byte float, AttackNoDistance one byte, and the rest 7-bit encoded
                    // integers.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    AssetName = binaryReader.ReadString();
                    AnimName = binaryReader.ReadString();
                    KeepTime = binaryReader.ReadSingle();
                    ShieldVal = binaryReader.Read7BitEncodedInt32();
                    FrozenTime = binaryReader.Read7BitEncodedInt32();
                    AttackNoDistance = binaryReader.ReadBoolean();
                    RecoveryHP = binaryReader.Read7BitEncodedInt32();
                    FightBack = binaryReader.Read7BitEncodedInt32();
                    FullDamage = binaryReader.Read7BitEncodedInt32();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// Empty in this class; parsing is complete once the fields are assigned.
        /// </summary>
        private void GeneratePropertyArray()
        {

        }
    }
}
