// Stand-in for GameFramework's config module: named values read from a tab-separated config asset.
using System;
using System.Collections.Generic;
using System.Globalization;
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A config asset has one value a line: column 0 empty, 1 the name, 2 a note, 3 the value;
    /// empty lines and lines starting with '#' are skipped.
    /// </summary>
    public sealed class ConfigComponent : GameFrameworkComponent
    {
        private readonly Dictionary<string, string> m_Configs = new Dictionary<string, string>(StringComparer.Ordinal);

        public void ReadData(string configAssetName, object userData)
        {
            Action<string> failure = errorMessage =>
            {
                Log.Warning("Load config '{0}' failure, error message '{1}'.", configAssetName, errorMessage);
                FireEvent(new LoadConfigFailureEventArgs(configAssetName, errorMessage, userData));
            };
            GameEntry.GetComponent<ResourceComponent>().LoadAsset(configAssetName, asset =>
            {
                TextAsset textAsset = asset as TextAsset;
                string errorMessage = textAsset == null ? "Config asset is not a text asset." : ParseData(textAsset.text);
                if (errorMessage != null)
                {
                    failure(errorMessage);
                    return;
                }
                FireEvent(new LoadConfigSuccessEventArgs(configAssetName, userData));
            }, failure);
        }

        public string GetString(string configName)
        {
            string value;
            if (!m_Configs.TryGetValue(configName ?? string.Empty, out value))
            {
                throw new GameFrameworkException(string.Format("Config name '{0}' is not exist.", configName));
            }
            return value;
        }

        public float GetFloat(string configName)
        {
            return float.Parse(GetString(configName), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        private string ParseData(string text)
        {
            foreach ((int number, string line) in Utility.Text.GetDataLines(text))
            {
                string[] columns = line.Split('\t');
                if (columns.Length < 4 || columns[1].Length == 0)
                {
                    return string.Format("Config line {0} is invalid.", number.ToString());
                }
                if (m_Configs.ContainsKey(columns[1]))
                {
                    return string.Format("Config '{0}' is already exist.", columns[1]);
                }
                m_Configs.Add(columns[1], columns[3]);
            }
            return null;
        }
    }

    public sealed class LoadConfigSuccessEventArgs : FrameworkEventArgs<LoadConfigSuccessEventArgs>
    {
        public LoadConfigSuccessEventArgs(string configAssetName, object userData)
        {
            ConfigAssetName = configAssetName;
            UserData = userData;
        }

        public string ConfigAssetName { get; private set; }
        public object UserData { get; private set; }
    }

    public sealed class LoadConfigFailureEventArgs : FrameworkEventArgs<LoadConfigFailureEventArgs>
    {
        public LoadConfigFailureEventArgs(string configAssetName, string errorMessage, object userData)
        {
            ConfigAssetName = configAssetName;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public string ConfigAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
    }
}
