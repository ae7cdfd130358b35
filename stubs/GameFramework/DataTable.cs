// Stand-in for GameFramework's data table module: tables read from text or bytes assets into row classes, and their lookups.
using System;
using System.Collections.Generic;
using System.IO;
using GameFramework;
using GameFramework.DataTable;
using UnityEngine;

namespace GameFramework.DataTable
{
    public abstract class DataRowBase
    {
        public abstract int Id { get; }

        /// <summary>
        /// One line of a text table; false means the row is invalid.
        /// </summary>
        public virtual bool ParseDataRow(string dataRowString, object userData)
        {
            return false;
        }

        public virtual bool ParseDataRow(byte[] dataRowBytes, int startIndex, int length, object userData)
        {
            return false;
        }
    }

    public interface IDataTable<T> where T : DataRowBase
    {
        T GetDataRow(int id);

        T GetDataRow(Predicate<T> condition);

        T[] GetDataRows(Predicate<T> condition);

        void GetDataRows(Predicate<T> condition, List<T> results);

        T[] GetAllDataRows();
    }

    public abstract class DataTableBase
    {
        internal Action<DataTableBase, string, object> Reader;

        /// <summary>
        /// Loads the asset through the resource component; the data table component then fires
        /// LoadDataTableSuccess or LoadDataTableFailure with the userData.
        /// </summary>
        public void ReadData(string dataTableAssetName, int priority, object userData)
        {
            // The priority is ignored in this stub. In UGF it is passed on to the resource
            // component as the asset's load priority.
            Reader(this, dataTableAssetName, userData);
        }

        /// <summary>
        /// A text table has one row a line; empty lines and lines starting with '#' are skipped.
        /// </summary>
        internal void ParseData(string dataTableString, object userData)
        {
            foreach ((int number, string line) in Utility.Text.GetDataLines(dataTableString))
            {
                AddDataRow(row => row.ParseDataRow(line, userData), "line " + number.ToString());
            }
        }

        /// <summary>
        /// A binary table is its rows one after another, each preceded by its length as a 7-bit
        /// encoded int.
        /// </summary>
        internal void ParseData(byte[] dataTableBytes, object userData)
        {
            using (MemoryStream memoryStream = new MemoryStream(dataTableBytes, false))
            using (BinaryReader binaryReader = new BinaryReader(memoryStream))
            {
                int index = 0;
                while (memoryStream.Position < memoryStream.Length)
                {
                    int length = binaryReader.Read7BitEncodedInt32();
                    int startIndex = (int)memoryStream.Position;
                    if (length < 0 || startIndex + length > dataTableBytes.Length)
                    {
                        throw new GameFrameworkException(string.Format("Data row {0} is out of the data.", index.ToString()));
                    }
                    AddDataRow(row => row.ParseDataRow(dataTableBytes, startIndex, length, userData), "row " + index.ToString());
                    memoryStream.Position = startIndex + length;
                    index++;
                }
            }
        }

        internal abstract void AddDataRow(Func<DataRowBase, bool> parse, string where);
    }

    public sealed class DataTable<T> : DataTableBase, IDataTable<T> where T : DataRowBase, new()
    {
        private readonly Dictionary<int, T> m_DataSet = new Dictionary<int, T>();
        private readonly List<T> m_DataRows = new List<T>();

        public T GetDataRow(int id)
        {
            T dataRow;
            return m_DataSet.TryGetValue(id, out dataRow) ? dataRow : null;
        }

        public T GetDataRow(Predicate<T> condition)
        {
            CheckCondition(condition);
            return m_DataRows.Find(condition);
        }

        public T[] GetDataRows(Predicate<T> condition)
        {
            CheckCondition(condition);
            return m_DataRows.FindAll(condition).ToArray();
        }

        public void GetDataRows(Predicate<T> condition, List<T> results)
        {
            CheckCondition(condition);
            if (results == null)
            {
                throw new GameFrameworkException("Results is invalid.");
            }
            results.Clear();
            results.AddRange(m_DataRows.FindAll(condition));
        }

        public T[] GetAllDataRows()
        {
            return m_DataRows.ToArray();
        }

        internal override void AddDataRow(Func<DataRowBase, bool> parse, string where)
        {
            T dataRow = new T();
            if (!parse(dataRow))
            {
                throw new GameFrameworkException(string.Format("Can not parse data row at {0} of data table '{1}'.", where, typeof(T).FullName));
            }
            if (m_DataSet.ContainsKey(dataRow.Id))
            {
                throw new GameFrameworkException(string.Format("Already exist '{0}' in data table '{1}'.", dataRow.Id.ToString(), typeof(T).FullName));
            }
            m_DataSet.Add(dataRow.Id, dataRow);
            m_DataRows.Add(dataRow);
        }

        private static void CheckCondition(Predicate<T> condition)
        {
            if (condition == null)
            {
                throw new GameFrameworkException("Condition is invalid.");
            }
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class DataTableComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, DataTableBase> m_DataTables = new Dictionary<string, DataTableBase>();

        public IDataTable<T> GetDataTable<T>() where T : DataRowBase
        {
            DataTableBase dataTable;
            return m_DataTables.TryGetValue(GetKey(typeof(T), null), out dataTable) ? (IDataTable<T>)dataTable : null;
        }

        public DataTableBase CreateDataTable(Type dataRowType, string name)
        {
            if (dataRowType == null || !typeof(DataRowBase).IsAssignableFrom(dataRowType) || dataRowType.IsAbstract)
            {
                throw new GameFrameworkException(string.Format("Data row type '{0}' is invalid.", dataRowType == null ? "<null>" : dataRowType.FullName));
            }
            string key = GetKey(dataRowType, name);
            if (m_DataTables.ContainsKey(key))
            {
                throw new GameFrameworkException(string.Format("Already exist data table '{0}'.", key));
            }
            DataTableBase dataTable = (DataTableBase)Activator.CreateInstance(typeof(DataTable<>).MakeGenericType(dataRowType));
            dataTable.Reader = ReadData;
            m_DataTables.Add(key, dataTable);
            return dataTable;
        }

        private void ReadData(DataTableBase dataTable, string dataTableAssetName, object userData)
        {
            Action<string> failure = errorMessage =>
            {
                Log.Warning("Load data table '{0}' failure, error message '{1}'.", dataTableAssetName, errorMessage);
                FireEvent(new LoadDataTableFailureEventArgs(dataTableAssetName, errorMessage, userData));
            };
            GameEntry.GetComponent<ResourceComponent>().LoadAsset(dataTableAssetName, asset =>
            {
                TextAsset textAsset = asset as TextAsset;
                if (textAsset == null)
                {
                    failure("Data table asset is not a text asset.");
                    return;
                }
                try
                {
                    if (dataTableAssetName.EndsWith(".bytes", StringComparison.Ordinal))
                    {
                        dataTable.ParseData(textAsset.bytes, userData);
                    }
                    else
                    {
                        dataTable.ParseData(textAsset.text, userData);
                    }
                }
                catch (Exception exception)
                {
                    failure(exception.Message);
                    return;
                }
                FireEvent(new LoadDataTableSuccessEventArgs(dataTableAssetName, userData));
            }, failure);
        }

        private static string GetKey(Type dataRowType, string name)
        {
            return string.IsNullOrEmpty(name) ? dataRowType.FullName : dataRowType.FullName + "." + name;
        }
    }

    public sealed class LoadDataTableSuccessEventArgs : FrameworkEventArgs<LoadDataTableSuccessEventArgs>
    {
        public LoadDataTableSuccessEventArgs(string dataTableAssetName, object userData)
        {
            DataTableAssetName = dataTableAssetName;
            UserData = userData;
        }

        public string DataTableAssetName { get; private set; }
        public object UserData { get; private set; }
    }

    public sealed class LoadDataTableFailureEventArgs : FrameworkEventArgs<LoadDataTableFailureEventArgs>
    {
        public LoadDataTableFailureEventArgs(string dataTableAssetName, string errorMessage, object userData)
        {
            DataTableAssetName = dataTableAssetName;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public string DataTableAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
    }
}
