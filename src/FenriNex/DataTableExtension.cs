/*
 * Loads data tables by name, resolving each name to a DR row class, and offers typed lookups into
 * loaded tables plus comma-separated parsers for Unity value types. The separators declared here
 * are the ones every DR row parser uses to split and trim columns. Each lookup fetches its table
 * with GetDataTable and selects rows by id or by a predicate; RandomSurivalEmyGroupCfg makes a
 * weighted random pick.
 */
using System;
using GameFramework;
using GameFramework.DataTable;
using UnityGameFramework.Runtime;
using UnityEngine;

namespace FenriNex
{
    public static class DataTableExtension
    {
        /// <summary>
        /// The row class is this prefix plus the first part of the table name, so "UIForm" resolves
        /// to FenriNex.DRUIForm. Type.GetType with no assembly name searches only the calling
        /// assembly and mscorlib.
        /// </summary>
        private const string DataRowClassPrefixName = "FenriNex.DR";
        /// <summary>
        /// A tab splits each text row into columns.
        /// </summary>
        internal static readonly char[] DataSplitSeparators = new char[] { '\t' };
        /// <summary>
        /// Double quotes are trimmed from both ends of every column, so a cell written as "Main" in
        /// quotes reads as Main.
        /// </summary>
        internal static readonly char[] DataTrimSeparators = new char[] { '\"' };

        public static void LoadDataTable(this DataTableComponent dataTableComponent, string dataTableName, string dataTableAssetName, object userData)
        {
            // A null or empty name is logged and no table is created.
            if (string.IsNullOrEmpty(dataTableName))
            {
                Log.Warning("Data table name is invalid.");
                return;
            }

            // A name may have at most one underscore. "UIForm" gives row class FenriNex.DRUIForm
            // with no table name, "Weapen_Extra" gives FenriNex.DRWeapen with table name "Extra",
            // and "A_B_C" is rejected.
            string[] splitNames = dataTableName.Split('_');
            if (splitNames.Length > 2)
            {
                Log.Warning("Data table name is invalid.");
                return;
            }

            string dataRowClassName = DataRowClassPrefixName + splitNames[0];
            Type dataRowType = Type.GetType(dataRowClassName);
            if (dataRowType == null)
            {
                Log.Warning("Can not get data row type with class name '{0}'.", dataRowClassName);
                return;
            }

            // The part after the underscore names the table, which lets one row class back several
            // tables.
            string name = splitNames.Length > 1 ? splitNames[1] : null;
            dataTableComponent.CreateDataTable(dataRowType, name).ReadData(dataTableAssetName, Constant.AssetPriority.DataTableAsset, userData);
        }

        public static Color32 ParseColor32(string value)
        {
            // Expects "r,g,b,a" with each part from 0 to 255, such as "255,128,0,255". Fewer than
            // four parts throws IndexOutOfRangeException, a part above 255 throws
            // OverflowException, and extra parts are ignored.
            string[] splitValues = value.Split(',');
            return new Color32(byte.Parse(splitValues[0]), byte.Parse(splitValues[1]), byte.Parse(splitValues[2]), byte.Parse(splitValues[3]));
        }

        /// <summary>
        /// Same comma layout but with float channels, such as "1,0.5,0,1".
        /// </summary>
        public static Color ParseColor(string value)
        {
            string[] splitValues = value.Split(',');
            return new Color(float.Parse(splitValues[0]), float.Parse(splitValues[1]), float.Parse(splitValues[2]), float.Parse(splitValues[3]));
        }

        /// <summary>
        /// Reads the parts in x,y,z,w order and uses them as given, without normalizing.
        /// </summary>
        public static Quaternion ParseQuaternion(string value)
        {
            string[] splitValues = value.Split(',');
            return new Quaternion(float.Parse(splitValues[0]), float.Parse(splitValues[1]), float.Parse(splitValues[2]), float.Parse(splitValues[3]));
        }

        /// <summary>
        /// Reads the parts in x,y,width,height order.
        /// </summary>
        public static Rect ParseRect(string value)
        {
            string[] splitValues = value.Split(',');
            return new Rect(float.Parse(splitValues[0]), float.Parse(splitValues[1]), float.Parse(splitValues[2]), float.Parse(splitValues[3]));
        }

        /// <summary>
        /// The vector parsers read the first two, three or four comma-separated floats and ignore
        /// any extra parts.
        /// </summary>
        public static Vector2 ParseVector2(string value)
        {
            string[] splitValues = value.Split(',');
            return new Vector2(float.Parse(splitValues[0]), float.Parse(splitValues[1]));
        }

        public static Vector3 ParseVector3(string value)
        {
            string[] splitValues = value.Split(',');
            return new Vector3(float.Parse(splitValues[0]), float.Parse(splitValues[1]), float.Parse(splitValues[2]));
        }

        public static Vector4 ParseVector4(string value)
        {
            string[] splitValues = value.Split(',');
            return new Vector4(float.Parse(splitValues[0]), float.Parse(splitValues[1]), float.Parse(splitValues[2]), float.Parse(splitValues[3]));
        }

        public static DRBattleLevel GetBattleLevelCfg(this DataTableComponent dataTableComponent, int level,int round)
        {
            return dataTableComponent.GetDataTable<DRBattleLevel>().GetDataRow(a => a.LevelId == level);
        }
        public static DRPlayer GetPlayerCfg(this DataTableComponent dataTableComponent, int playerLevel, int playerType)
        {
            // Matches a row on both level and type.
            return dataTableComponent.GetDataTable<DRPlayer>().GetDataRow(a => a.Level == playerLevel && a.Type == playerType);
        }
        public static DRWeapen GetWeaponCfg(this DataTableComponent dataTableComponent, int weaponLevel)
        {
            // Looks up by row id, passing the weapon level as the id.
            return dataTableComponent.GetDataTable<DRWeapen>().GetDataRow(weaponLevel);
        }
        public static DRSign GetSignCfg(this DataTableComponent dataTableComponent, int signNum)
        {
            return dataTableComponent.GetDataTable<DRSign>().GetDataRow(signNum);
        }
        public static DRStory[] GetStoryCfg(this DataTableComponent dataTableComponent, int level)
        {
            // Returns every story row for the level, not just one.
            return dataTableComponent.GetDataTable<DRStory>().GetDataRows(a=>a.Level == level);
        }
        public static DRBlock GetBlockCfg(this DataTableComponent dataTableComponent, int id)
        {
            return dataTableComponent.GetDataTable<DRBlock>().GetDataRow(id);
        }
        public static DRBuff GetBuffCfg(this DataTableComponent dataTableComponent, int buffId)
        {
            return dataTableComponent.GetDataTable<DRBuff>().GetDataRow(buffId);
        }
        public static DREnemy GetEnemyCfg(this DataTableComponent dataTableComponent, int enemyId)
        {
            return dataTableComponent.GetDataTable<DREnemy>().GetDataRow(enemyId);
        }
        public static DRFlyitem GetFlyItemCfg(this DataTableComponent dataTableComponent, int flyItemId)
        {
            return dataTableComponent.GetDataTable<DRFlyitem>().GetDataRow(flyItemId);
        }
        public static DRSkill GetSkillCfg(this DataTableComponent dataTableComponent, int id)
        {
            return dataTableComponent.GetDataTable<DRSkill>().GetDataRow(id);
        }
        public static DRBuilding GetBuildingCfg(this DataTableComponent dataTableComponent, int id)
        {
            return dataTableComponent.GetDataTable<DRBuilding>().GetDataRow(id);
        }
        public static DRAttackEffectAnim GetAttackEffectAnimCfg(this DataTableComponent dataTableComponent, string eftType)
        {
            // Matches the EftType string exactly.
            return dataTableComponent.GetDataTable<DRAttackEffectAnim>().GetDataRow(a=>a.EftType == eftType);
        }
        public static DRAvatar GetAvatarCfg(this DataTableComponent dataTableComponent, int id)
        {
            return dataTableComponent.GetDataTable<DRAvatar>().GetDataRow(id);
        }
        public static DRSurivalTimeSpeed GetSurivalTimeSpeedCfg(this DataTableComponent dataTableComponent, float timeSecondNow)
        {
            // Spans are half-open: a row covers StartTime up to but not including EndTime. With
            // rows 0-60 and 60-120, a time of 60.0 picks the second row.
            return dataTableComponent.GetDataTable<DRSurivalTimeSpeed>().GetDataRow(a => a.StartTime <= timeSecondNow && a.EndTime > timeSecondNow);
        }
        public static DRSurivalEmyGroup RandomSurivalEmyGroupCfg(this DataTableComponent dataTableComponent)
        {
            DRSurivalEmyGroup[] allRows = dataTableComponent.GetDataTable<DRSurivalEmyGroup>().GetAllDataRows();
            int total = 0;
            foreach(var a in allRows)
            {
                total += a.GailvWeight;
            }
            // The int Random.Range excludes its upper bound, so randomCount runs from 0 to
            // total-1. With weights 3, 5 and 2, a draw of 4 skips the first row (4 ≥ 3, leaving 1)
            // and picks the second. An empty table or all-zero weights reach the final return
            // null.
            int randomCount = UnityEngine.Random.Range(0, total);
            foreach (var a in allRows)
            {
                if (randomCount < a.GailvWeight)
                {
                    return a;
                }
                randomCount -= a.GailvWeight;
            }
            return null;
        }

    }
}
