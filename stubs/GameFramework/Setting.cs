// Stand-in for GameFramework's setting module: named values kept in a file in the game's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Values are strings (numbers written invariantly) read from the file in Awake and written by
    /// Save: a count, then each name and value as length-prefixed UTF-8.
    /// </summary>
    public sealed class SettingComponent : GameFrameworkComponent
    {
        private readonly SortedDictionary<string, string> m_Settings = new SortedDictionary<string, string>(StringComparer.Ordinal);

        private static string FilePath
        {
            get { return Application.persistentDataPath + "/GameFrameworkSetting.dat"; }
        }

        protected override void Awake()
        {
            base.Awake();
            if (!File.Exists(FilePath))
            {
                return;
            }
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(FilePath), Encoding.UTF8))
                {
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        string name = reader.ReadString();
                        m_Settings[name] = reader.ReadString();
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Warning("Load settings '{0}' failure, error message '{1}'.", FilePath, exception.Message);
                m_Settings.Clear();
            }
        }

        public void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string tempPath = path + ".tmp";
            using (BinaryWriter writer = new BinaryWriter(File.Create(tempPath), Encoding.UTF8))
            {
                writer.Write(m_Settings.Count);
                foreach (KeyValuePair<string, string> setting in m_Settings)
                {
                    writer.Write(setting.Key);
                    writer.Write(setting.Value);
                }
            }
            File.Move(tempPath, path, true);
        }

        public bool HasSetting(string settingName)
        {
            return m_Settings.ContainsKey(CheckName(settingName));
        }

        public bool RemoveSetting(string settingName)
        {
            return m_Settings.Remove(CheckName(settingName));
        }

        public int GetInt(string settingName)
        {
            return GetInt(settingName, 0);
        }

        public int GetInt(string settingName, int defaultValue)
        {
            string value;
            int result;
            if (m_Settings.TryGetValue(CheckName(settingName), out value) && int.TryParse(value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        public void SetInt(string settingName, int value)
        {
            m_Settings[CheckName(settingName)] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public string GetString(string settingName, string defaultValue)
        {
            string value;
            return m_Settings.TryGetValue(CheckName(settingName), out value) ? value : defaultValue;
        }

        public void SetString(string settingName, string value)
        {
            m_Settings[CheckName(settingName)] = value ?? string.Empty;
        }

        private static string CheckName(string settingName)
        {
            if (string.IsNullOrEmpty(settingName))
            {
                throw new GameFrameworkException("Setting name is invalid.");
            }
            return settingName;
        }
    }
}
