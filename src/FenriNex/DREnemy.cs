using GameFramework;
using GameFramework.DataTable;
using System.IO;
using System.Text;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace FenriNex
{
    /// <summary>
    /// 敌人。
    /// </summary>
    public class DREnemy : DataRowBase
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
        /// 资源名，也是对象池名。
        /// (dataColumn)
        /// </summary>
        public string AssetName
        {
            get;
            private set;
        }

        /// <summary>
        /// 生命值。
        /// (dataColumn)
        /// </summary>
        public int HP
        {
            get;
            private set;
        }

        /// <summary>
        /// 移动速度。
        /// (dataColumn)
        /// </summary>
        public float RunSpeed
        {
            get;
            private set;
        }

        /// <summary>
        /// 击杀金币。
        /// (dataColumn)
        /// </summary>
        public int KillCoin
        {
            get;
            private set;
        }

        /// <summary>
        /// The text row has 7 columns: skipped, id, skipped, then AssetName, HP, RunSpeed, KillCoin.
        /// GameController spawns an enemy from the pool and asset "Enemy" + Id, and Enemy returns it to
        /// the pool named AssetName, so AssetName is "Enemy" + Id.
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
            HP = int.Parse(dataRowSplits[index++]);
            RunSpeed = float.Parse(dataRowSplits[index++]);
            KillCoin = int.Parse(dataRowSplits[index++]);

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
                    HP = binaryReader.Read7BitEncodedInt32();
                    RunSpeed = binaryReader.ReadSingle();
                    KillCoin = binaryReader.Read7BitEncodedInt32();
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
