// Stand-in for GameFramework's resource module: the version list (check, download with length and CRC32 checks, resource check) and assets loaded from Assets/.
using System;
using System.IO;
using System.IO.Compression;
using System.IO.Hashing;
using System.Text.Json;
using System.Threading.Tasks;
using GameFramework;
using GameFramework.Resource;
using UnityEditor;
using UnityEngine;

namespace GameFramework.Resource
{
    public enum CheckVersionListResult
    {
        Updated = 0,
        NeedUpdate,
    }

    public enum LoadResourceStatus
    {
        NotExist,
    }

    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback)
        {
            if (loadAssetSuccessCallback == null)
            {
                throw new GameFrameworkException("Load asset success callback is invalid.");
            }
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
            LoadAssetFailureCallback = loadAssetFailureCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback { get; private set; }
        public LoadAssetFailureCallback LoadAssetFailureCallback { get; private set; }
    }

    public delegate void UpdateVersionListSuccessCallback(string downloadPath, string downloadUri);

    public delegate void UpdateVersionListFailureCallback(string downloadUri, string errorMessage);

    public sealed class UpdateVersionListCallbacks
    {
        public UpdateVersionListCallbacks(UpdateVersionListSuccessCallback updateVersionListSuccessCallback, UpdateVersionListFailureCallback updateVersionListFailureCallback)
        {
            // A null success callback is accepted in this stub, unlike GameFramework, which throws
            // when the update version list success callback is null.
            UpdateVersionListSuccessCallback = updateVersionListSuccessCallback;
            UpdateVersionListFailureCallback = updateVersionListFailureCallback;
        }

        public UpdateVersionListSuccessCallback UpdateVersionListSuccessCallback { get; private set; }
        public UpdateVersionListFailureCallback UpdateVersionListFailureCallback { get; private set; }
    }

    public delegate void CheckResourcesCompleteCallback(int movedCount, int removedCount, int updateCount, long updateTotalLength, long updateTotalCompressedLength);
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// The version list kept in the data folder is UTF-8 JSON: {"InternalResourceVersion": N,
    /// "Resources": [...]}, each resource an asset path under the project root or an object with
    /// "Name" (that path) and optionally "Length" and "CompressedLength". Loads, downloads and
    /// checks answer in this component's next Update.
    /// </summary>
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private const string VersionListFileName = "GameFrameworkVersion";

        private readonly FrameQueue m_Queue = new FrameQueue();

        public string UpdatePrefixUri { get; set; }

        private static string VersionListPath
        {
            get { return Application.persistentDataPath + "/" + VersionListFileName + ".dat"; }
        }

        /// <summary>
        /// NeedUpdate unless the version list kept in the data folder is of that internal
        /// resource version.
        /// </summary>
        public CheckVersionListResult CheckVersionList(int latestInternalResourceVersion)
        {
            JsonElement versionList;
            JsonElement version;
            if (ReadVersionList(out versionList) && versionList.TryGetProperty("InternalResourceVersion", out version)
                && version.ValueKind == JsonValueKind.Number && version.GetInt32() == latestInternalResourceVersion)
            {
                return CheckVersionListResult.Updated;
            }
            return CheckVersionListResult.NeedUpdate;
        }

        /// <summary>
        /// Downloads the GZip-compressed version list named by its hash code from UpdatePrefixUri,
        /// checks its lengths and CRC32 hash codes before and after decompressing, and keeps it.
        /// </summary>
        public void UpdateVersionList(int versionListLength, int versionListHashCode, int versionListCompressedLength, int versionListCompressedHashCode, UpdateVersionListCallbacks updateVersionListCallbacks)
        {
            if (string.IsNullOrEmpty(UpdatePrefixUri))
            {
                throw new GameFrameworkException("Update prefix uri is invalid.");
            }
            string downloadUri = UpdatePrefixUri.TrimEnd('/') + "/" + VersionListFileName + "." + versionListHashCode.ToString("x8") + ".dat";
            Task<byte[]> download = Http.Client.GetByteArrayAsync(downloadUri);
            m_Queue.Add(() =>
            {
                string errorMessage = null;
                try
                {
                    byte[] compressed = Http.Wait(download);
                    errorMessage = CheckBytes("compressed ", compressed, versionListCompressedLength, versionListCompressedHashCode);
                    if (errorMessage == null)
                    {
                        byte[] bytes = Decompress(compressed);
                        errorMessage = CheckBytes("", bytes, versionListLength, versionListHashCode);
                        if (errorMessage == null)
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(VersionListPath));
                            File.WriteAllBytes(VersionListPath, bytes);
                        }
                    }
                }
                catch (Exception exception)
                {
                    errorMessage = exception.Message;
                }
                if (errorMessage == null)
                {
                    updateVersionListCallbacks.UpdateVersionListSuccessCallback(VersionListPath, downloadUri);
                }
                else if (updateVersionListCallbacks.UpdateVersionListFailureCallback != null)
                {
                    updateVersionListCallbacks.UpdateVersionListFailureCallback(downloadUri, errorMessage);
                }
            });
        }

        /// <summary>
        /// Counts the resources of the kept version list that are missing from the project.
        /// Nothing is moved or removed here.
        /// </summary>
        public void CheckResources(CheckResourcesCompleteCallback checkResourcesCompleteCallback)
        {
            m_Queue.Add(() =>
            {
                int updateCount = 0;
                long updateTotalLength = 0L;
                long updateTotalCompressedLength = 0L;
                JsonElement versionList;
                JsonElement resources;
                if (ReadVersionList(out versionList) && versionList.TryGetProperty("Resources", out resources) && resources.ValueKind == JsonValueKind.Array)
                {
                    foreach (JsonElement resource in resources.EnumerateArray())
                    {
                        string name = resource.ValueKind == JsonValueKind.String ? resource.GetString() : GetString(resource, "Name");
                        // Here a resource counts as present when its file exists under the
                        // project; GameFramework instead compares the length and hash code it has
                        // stored with those in the version list.
                        if (string.IsNullOrEmpty(name) || File.Exists(AssetDatabase.FullPath(name)))
                        {
                            continue;
                        }
                        long length = GetLong(resource, "Length");
                        long compressedLength = GetLong(resource, "CompressedLength");
                        updateCount++;
                        updateTotalLength += length;
                        updateTotalCompressedLength += compressedLength > 0L ? compressedLength : length;
                    }
                }
                // This stub always reports zero moved and zero removed resources; GameFramework
                // reports how many it moved and removed.
                checkResourcesCompleteCallback(0, 0, updateCount, updateTotalLength, updateTotalCompressedLength);
            });
        }

        /// <summary>
        /// The asset at that path under the project root, of the type its extension tells (a view,
        /// a text asset or blank art).
        /// </summary>
        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                throw new GameFrameworkException("Asset name is invalid.");
            }
            if (loadAssetCallbacks == null)
            {
                throw new GameFrameworkException("Load asset callbacks is invalid.");
            }
            float startTime = Time.time;
            m_Queue.Add(() =>
            {
                // This stub always reads assets through AssetDatabase; GameFramework does so only
                // in editor resource mode and otherwise loads them from its resource files.
                UnityEngine.Object asset = AssetDatabase.LoadAssetAtPath(assetName, typeof(UnityEngine.Object));
                if (asset != null)
                {
                    loadAssetCallbacks.LoadAssetSuccessCallback(assetName, asset, Time.time - startTime, userData);
                    return;
                }
                string errorMessage = string.Format("Can not load asset '{0}'.", assetName);
                if (loadAssetCallbacks.LoadAssetFailureCallback == null)
                {
                    throw new GameFrameworkException(errorMessage);
                }
                loadAssetCallbacks.LoadAssetFailureCallback(assetName, LoadResourceStatus.NotExist, errorMessage, userData);
            });
        }

        internal void LoadAsset(string assetName, Action<object> onSuccess, Action<string> onFailure)
        {
            LoadAsset(assetName, new LoadAssetCallbacks(
                (name, asset, duration, userData) => onSuccess(asset),
                (name, status, errorMessage, userData) => onFailure(errorMessage)), null);
        }

        private void Update()
        {
            m_Queue.Run();
        }

        private static bool ReadVersionList(out JsonElement versionList)
        {
            versionList = default(JsonElement);
            if (!File.Exists(VersionListPath))
            {
                return false;
            }
            try
            {
                // This stub reads the kept list as JSON; GameFramework's version list file is
                // binary and is read through its serializer.
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllBytes(VersionListPath)))
                {
                    versionList = document.RootElement.Clone();
                }
                return versionList.ValueKind == JsonValueKind.Object;
            }
            catch (Exception exception)
            {
                Log.Warning("Version list '{0}' is invalid: {1}", VersionListPath, exception.Message);
                return false;
            }
        }

        private static string CheckBytes(string kind, byte[] bytes, int length, int hashCode)
        {
            if (bytes.Length != length)
            {
                return string.Format("Latest version list {0}length error, need '{1}', downloaded '{2}'.", kind, length.ToString(), bytes.Length.ToString());
            }
            int downloadedHashCode = (int)Crc32.HashToUInt32(bytes);
            if (downloadedHashCode != hashCode)
            {
                return string.Format("Latest version list {0}hash code error, need '{1}', downloaded '{2}'.", kind, hashCode.ToString(), downloadedHashCode.ToString());
            }
            return null;
        }

        private static byte[] Decompress(byte[] compressed)
        {
            using (MemoryStream input = new MemoryStream(compressed))
            using (GZipStream gzip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }

        private static string GetString(JsonElement element, string name)
        {
            JsonElement value;
            return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.String ? value.GetString() : null;
        }

        private static long GetLong(JsonElement element, string name)
        {
            JsonElement value;
            return element.ValueKind == JsonValueKind.Object && element.TryGetProperty(name, out value) && value.ValueKind == JsonValueKind.Number ? value.GetInt64() : 0L;
        }
    }
}
