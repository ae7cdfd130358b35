/*
 * Holds one row of the battle level table. Id, LevelId, MapId, EnemyNum, BossId and Bgm are
 * integers, and HpCoefficient, CoinCoefficient and Duration are floats. IsBoss is a flag, while
 * Angle and EnemyBorn are kept as unparsed strings. Either ParseDataRow overload fills the row
 * with the columns in the same order, and nothing is derived afterward.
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
    /// 战斗关卡。
    /// </summary>
    public class DRBattleLevel : DataRowBase
    {
        /// <summary>
        /// Backing value for Id, which is a separate column from LevelId; both are read from the
        /// row and nothing here ties one to the other.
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
        /// 关卡id。
        /// (dataColumn)
        /// </summary>
        public int LevelId
        {
            get;
            private set;
        }

        /// <summary>
        /// 地图id。
        /// (dataColumn)
        /// </summary>
        public int MapId
        {
            get;
            private set;
        }

        /// <summary>
        /// 分阵营角度。
        /// (dataColumn)
        /// </summary>
        public string Angle
        {
            get;
            private set;
        }

        /// <summary>
        /// 怪物数量。
        /// (dataColumn)
        /// </summary>
        public int EnemyNum
        {
            get;
            private set;
        }

        /// <summary>
        /// 生成概率。
        /// (dataColumn)
        /// </summary>
        public string EnemyBorn
        {
            get;
            private set;
        }

        /// <summary>
        /// 怪物生命系数。
        /// (dataColumn)
        /// </summary>
        public float HpCoefficient
        {
            get;
            private set;
        }

        /// <summary>
        /// 金币系数。
        /// (dataColumn)
        /// </summary>
        public float CoinCoefficient
        {
            get;
            private set;
        }

        /// <summary>
        /// 是否BOSS。
        /// (dataColumn)
        /// </summary>
        public bool IsBoss
        {
            get;
            private set;
        }

        /// <summary>
        /// 出现BOSS配置。
        /// (dataColumn)
        /// </summary>
        public int BossId
        {
            get;
            private set;
        }

        /// <summary>
        /// 关卡时长。
        /// (dataColumn)
        /// </summary>
        public float Duration
        {
            get;
            private set;
        }

        /// <summary>
        /// 背景音乐。
        /// (dataColumn)
        /// </summary>
        public int Bgm
        {
            get;
            private set;
        }

        public override bool ParseDataRow(string dataRowString, object userData)
        {
            // Fields 0 and 2 are skipped, putting LevelId at field 3 and Bgm at field 13, so a
            // text row needs at least 14 fields.
            string[] dataRowSplits = dataRowString.Split(DataTableExtension.DataSplitSeparators);
            for (int i = 0; i < dataRowSplits.Length; i++)
            {
                dataRowSplits[i] = dataRowSplits[i].Trim(DataTableExtension.DataTrimSeparators);
            }

            int index = 0;
            
            index++;
            m_Id = int.Parse(dataRowSplits[index++]);
            index++;
            LevelId = int.Parse(dataRowSplits[index++]);
            MapId = int.Parse(dataRowSplits[index++]);
            // Angle and EnemyBorn are stored as the trimmed raw text, with no further splitting or
            // number parsing here.
            Angle = dataRowSplits[index++];
            EnemyNum = int.Parse(dataRowSplits[index++]);
            EnemyBorn = dataRowSplits[index++];
            HpCoefficient = float.Parse(dataRowSplits[index++]);
            CoinCoefficient = float.Parse(dataRowSplits[index++]);
            // bool.Parse needs True or False in any letter case; a blank, 0 or 1 cell throws
            // FormatException.
            IsBoss = bool.Parse(dataRowSplits[index++]);
            BossId = int.Parse(dataRowSplits[index++]);
            // float.Parse follows the current culture's number format, as it does for the two
            // coefficients above.
            Duration = float.Parse(dataRowSplits[index++]);
            Bgm = int.Parse(dataRowSplits[index++]);
            
            GeneratePropertyArray();
            // Returns true whenever no exception was thrown; a malformed row never yields false.
            return true;
        }

        public override bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataRowBytes, startIndex, length, false))
            {
                using (BinaryReader binaryReader = new BinaryReader(memoryStream, Encoding.UTF8))
                {
                    // The binary order matches the text columns minus the two skipped fields.
                    // Strings are length-prefixed, floats take four bytes and IsBoss takes one
                    // byte.
                    m_Id = binaryReader.Read7BitEncodedInt32();
                    LevelId = binaryReader.Read7BitEncodedInt32();
                    MapId = binaryReader.Read7BitEncodedInt32();
                    Angle = binaryReader.ReadString();
                    EnemyNum = binaryReader.Read7BitEncodedInt32();
                    EnemyBorn = binaryReader.ReadString();
                    HpCoefficient = binaryReader.ReadSingle();
                    CoinCoefficient = binaryReader.ReadSingle();
                    IsBoss = binaryReader.ReadBoolean();
                    BossId = binaryReader.Read7BitEncodedInt32();
                    Duration = binaryReader.ReadSingle();
                    Bgm = binaryReader.Read7BitEncodedInt32();
                }
            }

            GeneratePropertyArray();
            return true;
        }

        /// <summary>
        /// Empty in this class, so the final call in each parse has no effect.
        /// </summary>
        private void GeneratePropertyArray()
        {

        }
    }
}
