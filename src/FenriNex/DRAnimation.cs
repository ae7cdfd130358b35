/*
 * Holds one row of the animation table: an integer Id, an asset name and 25 integer animation
 * values in four numbered groups (3 AniIdle, 11 AniAtk, 4 AniInj, 7 AniDie). Either ParseDataRow
 * overload fills the row: one reads a separated text line and the other reads a slice of a binary
 * buffer. Both finish by calling GeneratePropertyArray, which copies each group into an array of
 * key/value pairs keyed 1 to N. The Count, Get and GetAt members read those arrays, so they need a
 * parse to have run first.
 */
using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 动画配置表。
    /// </summary>
    public class DRAnimation : DataRowBase
    {
        /// <summary>
        /// Backing value for Id. Only the two ParseDataRow overloads write it: the text one from
        /// split field 1, and the binary one from the first value in the slice.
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
        /// 资源名称。
        /// (dataColumn)
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// idle动作1。
        /// (dataColumn)
        /// </summary>
        public int AniIdle1
        {
            get;
            private set;
        }

        /// <summary>
        /// idle动作2。
        /// (dataColumn)
        /// </summary>
        public int AniIdle2
        {
            get;
            private set;
        }

        /// <summary>
        /// idle动作3。
        /// (dataColumn)
        /// </summary>
        public int AniIdle3
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作1。
        /// (dataColumn)
        /// </summary>
        public int AniAtk1
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作2。
        /// (dataColumn)
        /// </summary>
        public int AniAtk2
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作3。
        /// (dataColumn)
        /// </summary>
        public int AniAtk3
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作4。
        /// (dataColumn)
        /// </summary>
        public int AniAtk4
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作5。
        /// (dataColumn)
        /// </summary>
        public int AniAtk5
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作6。
        /// (dataColumn)
        /// </summary>
        public int AniAtk6
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作7。
        /// (dataColumn)
        /// </summary>
        public int AniAtk7
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作8。
        /// (dataColumn)
        /// </summary>
        public int AniAtk8
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作9。
        /// (dataColumn)
        /// </summary>
        public int AniAtk9
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作10。
        /// (dataColumn)
        /// </summary>
        public int AniAtk10
        {
            get;
            private set;
        }

        /// <summary>
        /// 攻击动作11。
        /// (dataColumn)
        /// </summary>
        public int AniAtk11
        {
            get;
            private set;
        }

        /// <summary>
        /// 受击动作1。
        /// (dataColumn)
        /// </summary>
        public int AniInj1
        {
            get;
            private set;
        }

        /// <summary>
        /// 受击动作2。
        /// (dataColumn)
        /// </summary>
        public int AniInj2
        {
            get;
            private set;
        }

        /// <summary>
        /// 受击动作3。
        /// (dataColumn)
        /// </summary>
        public int AniInj3
        {
            get;
            private set;
        }

        /// <summary>
        /// 受击动作4。
        /// (dataColumn)
        /// </summary>
        public int AniInj4
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作1。
        /// (dataColumn)
        /// </summary>
        public int AniDie1
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作2。
        /// (dataColumn)
        /// </summary>
        public int AniDie2
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作3。
        /// (dataColumn)
        /// </summary>
        public int AniDie3
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作4。
        /// (dataColumn)
        /// </summary>
        public int AniDie4
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作5。
        /// (dataColumn)
        /// </summary>
        public int AniDie5
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作6。
        /// (dataColumn)
        /// </summary>
        public int AniDie6
        {
            get;
            private set;
        }

        /// <summary>
        /// 死亡动作7。
        /// (dataColumn)
        /// </summary>
        public int AniDie7
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Splits the row into fields with the shared separators from DataTableExtension. Field
            // positions below are fixed, so a missing field throws IndexOutOfRangeException and
            // extra trailing fields are ignored.
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                // Trims each field with the shared trim characters before parsing, so padding
                // around a cell does not reach int.Parse or AssetName.
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            
            // Field 0 is skipped without being read; the Id sits at field 1.
            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            // Field 2 is skipped as well, so AssetName is field 3 and AniIdle1 is field 4. With
            // the last value at field 28, a row needs at least 29 fields.
            index++;
            AssetName = dataRowSplits[index++];
            // int.Parse throws FormatException on a blank or non-numeric cell and
            // OverflowException outside the int range. A bad cell therefore aborts the whole row
            // instead of returning false.
            AniIdle1 = int.Parse(dataRowSplits[index++]);
            AniIdle2 = int.Parse(dataRowSplits[index++]);
            AniIdle3 = int.Parse(dataRowSplits[index++]);
            AniAtk1 = int.Parse(dataRowSplits[index++]);
            AniAtk2 = int.Parse(dataRowSplits[index++]);
            AniAtk3 = int.Parse(dataRowSplits[index++]);
            AniAtk4 = int.Parse(dataRowSplits[index++]);
            AniAtk5 = int.Parse(dataRowSplits[index++]);
            AniAtk6 = int.Parse(dataRowSplits[index++]);
            AniAtk7 = int.Parse(dataRowSplits[index++]);
            AniAtk8 = int.Parse(dataRowSplits[index++]);
            AniAtk9 = int.Parse(dataRowSplits[index++]);
            AniAtk10 = int.Parse(dataRowSplits[index++]);
            AniAtk11 = int.Parse(dataRowSplits[index++]);
            AniInj1 = int.Parse(dataRowSplits[index++]);
            AniInj2 = int.Parse(dataRowSplits[index++]);
            AniInj3 = int.Parse(dataRowSplits[index++]);
            AniInj4 = int.Parse(dataRowSplits[index++]);
            AniDie1 = int.Parse(dataRowSplits[index++]);
            AniDie2 = int.Parse(dataRowSplits[index++]);
            AniDie3 = int.Parse(dataRowSplits[index++]);
            AniDie4 = int.Parse(dataRowSplits[index++]);
            AniDie5 = int.Parse(dataRowSplits[index++]);
            AniDie6 = int.Parse(dataRowSplits[index++]);
            AniDie7 = int.Parse(dataRowSplits[index++]);
            
            // Rebuilds the four grouped arrays from the values just set. Without it the arrays
            // would stay null after a first parse, or keep the previous row's values after a
            // re-parse.
            GeneratePropertyArray();
            // Always true here; any failure above surfaces as an exception instead.
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            // Wraps only the length bytes starting at startIndex, read-only, so reading past this
            // row's slice throws EndOfStreamException rather than running into the next row.
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                // The reader decodes strings as UTF-8; disposing it at the end of the block also
                // closes the memory stream.
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // The binary layout has no skipped fields. The Id comes first, then AssetName,
                    // then the 25 values in the same order as the text columns, each read as a
                    // 7-bit variable-length integer.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    // BinaryReader.ReadString reads a length prefix, then that many UTF-8 bytes.
                    AssetName = binaryReader.ReadString();
                    AniIdle1 = binaryReader.Read7BitEncodedInt32();
                    AniIdle2 = binaryReader.Read7BitEncodedInt32();
                    AniIdle3 = binaryReader.Read7BitEncodedInt32();
                    AniAtk1 = binaryReader.Read7BitEncodedInt32();
                    AniAtk2 = binaryReader.Read7BitEncodedInt32();
                    AniAtk3 = binaryReader.Read7BitEncodedInt32();
                    AniAtk4 = binaryReader.Read7BitEncodedInt32();
                    AniAtk5 = binaryReader.Read7BitEncodedInt32();
                    AniAtk6 = binaryReader.Read7BitEncodedInt32();
                    AniAtk7 = binaryReader.Read7BitEncodedInt32();
                    AniAtk8 = binaryReader.Read7BitEncodedInt32();
                    AniAtk9 = binaryReader.Read7BitEncodedInt32();
                    AniAtk10 = binaryReader.Read7BitEncodedInt32();
                    AniAtk11 = binaryReader.Read7BitEncodedInt32();
                    AniInj1 = binaryReader.Read7BitEncodedInt32();
                    AniInj2 = binaryReader.Read7BitEncodedInt32();
                    AniInj3 = binaryReader.Read7BitEncodedInt32();
                    AniInj4 = binaryReader.Read7BitEncodedInt32();
                    AniDie1 = binaryReader.Read7BitEncodedInt32();
                    AniDie2 = binaryReader.Read7BitEncodedInt32();
                    AniDie3 = binaryReader.Read7BitEncodedInt32();
                    AniDie4 = binaryReader.Read7BitEncodedInt32();
                    AniDie5 = binaryReader.Read7BitEncodedInt32();
                    AniDie6 = binaryReader.Read7BitEncodedInt32();
                    AniDie7 = binaryReader.Read7BitEncodedInt32();

                }
            }

            // Same rebuild step as the text path, so lookups behave the same whichever format
            // loaded the row.
            GeneratePropertyArray();
            return true;
        }
        
        /// <summary>
        /// Grouped copies of the AniIdle, AniAtk, AniInj and AniDie values, built by
        /// GeneratePropertyArray. They stay null until a parse, so Count, Get and GetAt throw
        /// NullReferenceException if called earlier.
        /// </summary>
        private KeyValuePair<int, int>[] m_AniIdle = null;
        private KeyValuePair<int, int>[] m_AniAtk = null;
        private KeyValuePair<int, int>[] m_AniInj = null;
        private KeyValuePair<int, int>[] m_AniDie = null;

        /// <summary>
        /// Length of the idle array, which GeneratePropertyArray always makes 3.
        /// </summary>
        public int AniIdleCount
        {
            get
            {
                return m_AniIdle.Length;
            }
        }

        /// <summary>
        /// Linear search of the idle pairs by key, where key k holds AniIdle k; for example
        /// GetAniIdle(2) returns AniIdle2.
        /// </summary>
        public int GetAniIdle(int id)
        {
            foreach (KeyValuePair<int, int> i in m_AniIdle)
            {
                if (i.Key == id)
                {
                    return i.Value;
                }
            }
            // Any key outside 1 to 3 reaches here, including 0. A caller holding a zero-based
            // index must use GetAniIdleAt instead.
            throw new GameFrameworkException(Utility.Text.Format("GetAniIdle with invalid id '{0}'.", id.ToString()));
        }

        /// <summary>
        /// Zero-based counterpart of GetAniIdle: index 0 gives AniIdle1 and index 2 gives AniIdle3.
        /// Anything outside 0 to 2 throws GameFrameworkException.
        /// </summary>
        public int GetAniIdleAt(int index)
        {
            if (index < 0 || index >= m_AniIdle.Length)
            {
                throw new GameFrameworkException(Utility.Text.Format("GetAniIdleAt with invalid index '{0}'.", index.ToString()));
            }

            return m_AniIdle[index].Value;
        }

        /// <summary>
        /// Always 11 after a parse, one per AniAtk1 to AniAtk11.
        /// </summary>
        public int AniAtkCount
        {
            get
            {
                return m_AniAtk.Length;
            }
        }

        /// <summary>
        /// Same key search as GetAniIdle, over the attack pairs: GetAniAtk(11) returns AniAtk11 and
        /// GetAniAtk(12) throws.
        /// </summary>
        public int GetAniAtk(int id)
        {
            foreach (KeyValuePair<int, int> i in m_AniAtk)
            {
                if (i.Key == id)
                {
                    return i.Value;
                }
            }
            throw new GameFrameworkException(Utility.Text.Format("GetAniAtk with invalid id '{0}'.", id.ToString()));
        }

        /// <summary>
        /// The index is one less than the key: GetAniAtkAt(10) returns AniAtk11, the same as
        /// GetAniAtk(11).
        /// </summary>
        public int GetAniAtkAt(int index)
        {
            if (index < 0 || index >= m_AniAtk.Length)
            {
                throw new GameFrameworkException(Utility.Text.Format("GetAniAtkAt with invalid index '{0}'.", index.ToString()));
            }

            return m_AniAtk[index].Value;
        }

        /// <summary>
        /// Always 4 after a parse.
        /// </summary>
        public int AniInjCount
        {
            get
            {
                return m_AniInj.Length;
            }
        }

        /// <summary>
        /// Key search over the AniInj pairs; valid keys are 1 to 4.
        /// </summary>
        public int GetAniInj(int id)
        {
            foreach (KeyValuePair<int, int> i in m_AniInj)
            {
                if (i.Key == id)
                {
                    return i.Value;
                }
            }
            throw new GameFrameworkException(Utility.Text.Format("GetAniInj with invalid id '{0}'.", id.ToString()));
        }

        /// <summary>
        /// Valid indexes are 0 to 3; GetAniInjAt(3) returns AniInj4.
        /// </summary>
        public int GetAniInjAt(int index)
        {
            if (index < 0 || index >= m_AniInj.Length)
            {
                throw new GameFrameworkException(Utility.Text.Format("GetAniInjAt with invalid index '{0}'.", index.ToString()));
            }

            return m_AniInj[index].Value;
        }

        /// <summary>
        /// Always 7 after a parse.
        /// </summary>
        public int AniDieCount
        {
            get
            {
                return m_AniDie.Length;
            }
        }

        /// <summary>
        /// Key search over the AniDie pairs; valid keys are 1 to 7, so GetAniDie(7) returns AniDie7
        /// and GetAniDie(0) throws.
        /// </summary>
        public int GetAniDie(int id)
        {
            foreach (KeyValuePair<int, int> i in m_AniDie)
            {
                if (i.Key == id)
                {
                    return i.Value;
                }
            }
            throw new GameFrameworkException(Utility.Text.Format("GetAniDie with invalid id '{0}'.", id.ToString()));
        }

        /// <summary>
        /// Valid indexes are 0 to 6; GetAniDieAt(0) returns AniDie1.
        /// </summary>
        public int GetAniDieAt(int index)
        {
            if (index < 0 || index >= m_AniDie.Length)
            {
                throw new GameFrameworkException(Utility.Text.Format("GetAniDieAt with invalid index '{0}'.", index.ToString()));
            }

            return m_AniDie[index].Value;
        }

        /// <summary>
        /// Copies each numbered property into its group array as a (number, value) pair in
        /// ascending key order, so array position i always holds key i + 1. Both lookup styles
        /// depend on this: a Get call matches the key, and a GetAt call reads the position. Adding
        /// a column such as AniIdle4 needs a new property, a read in both parse overloads and a
        /// pair here, or the lookups will not see it.
        /// </summary>
        private void GeneratePropertyArray()
        {
            m_AniIdle = new KeyValuePair<int, int>[]{new KeyValuePair<int, int>(1, AniIdle1),new KeyValuePair<int, int>(2, AniIdle2),new KeyValuePair<int, int>(3, AniIdle3)};
            // Eleven attack pairs with keys 1 to 11. If a row has AniAtk3 = 5, both GetAniAtk(3)
            // and GetAniAtkAt(2) return 5.
            m_AniAtk = new KeyValuePair<int, int>[]{new KeyValuePair<int, int>(1, AniAtk1),new KeyValuePair<int, int>(2, AniAtk2),new KeyValuePair<int, int>(3, AniAtk3),new KeyValuePair<int, int>(4, AniAtk4),new KeyValuePair<int, int>(5, AniAtk5),new KeyValuePair<int, int>(6, AniAtk6),new KeyValuePair<int, int>(7, AniAtk7),new KeyValuePair<int, int>(8, AniAtk8),new KeyValuePair<int, int>(9, AniAtk9),new KeyValuePair<int, int>(10, AniAtk10),new KeyValuePair<int, int>(11, AniAtk11)};
            m_AniInj = new KeyValuePair<int, int>[]{new KeyValuePair<int, int>(1, AniInj1),new KeyValuePair<int, int>(2, AniInj2),new KeyValuePair<int, int>(3, AniInj3),new KeyValuePair<int, int>(4, AniInj4)};
            m_AniDie = new KeyValuePair<int, int>[]{new KeyValuePair<int, int>(1, AniDie1),new KeyValuePair<int, int>(2, AniDie2),new KeyValuePair<int, int>(3, AniDie3),new KeyValuePair<int, int>(4, AniDie4),new KeyValuePair<int, int>(5, AniDie5),new KeyValuePair<int, int>(6, AniDie6),new KeyValuePair<int, int>(7, AniDie7)};
        }
    }
}
