/*
 * Builds the full path of an asset from its bare name by formatting the name into a fixed folder
 * and file extension under Assets/GameMain, one method per kind of asset. Nothing is checked or
 * escaped, and string.Format turns a null name into an empty name part.
 */
namespace FenriNex
{
    /// <summary>
    /// 资源路径: the asset names under Assets/GameMain.
    /// </summary>
    public static class AssetUtility
    {
        public static string GetConfigAsset(string assetName, bool fromBytes)
        {
            // fromBytes picks the extension. For example, GetConfigAsset("Default", true) gives
            // "Assets/GameMain/Configs/Default.bytes", and false gives the same path ending in
            // ".txt".
            return string.Format("Assets/GameMain/Configs/{0}.{1}", assetName, fromBytes ? "bytes" : "txt");
        }

        public static string GetDataTableAsset(string assetName, bool fromBytes)
        {
            return string.Format("Assets/GameMain/DataTables/{0}.{1}", assetName, fromBytes ? "bytes" : "txt");
        }

        public static string GetSceneAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Scenes/{0}.unity", assetName);
        }

        public static string GetMusicAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Music/{0}.mp3", assetName);
        }

        public static string GetSoundAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Sounds/{0}.wav", assetName);
        }

        public static string GetEntityAsset(string assetName)
        {
            return string.Format("Assets/GameMain/Entities/{0}.prefab", assetName);
        }

        public static string GetUIFormAsset(string assetName)
        {
            // UI forms sit one folder deeper, under UI/UIForms, beside the UISprites folder used
            // below.
            return string.Format("Assets/GameMain/UI/UIForms/{0}.prefab", assetName);
        }

        /// <summary>
        /// assetName may hold a folder, e.g. "Weapon/knife1".
        /// </summary>
        public static string GetUISpriteAsset(string assetName)
        {
            return string.Format("Assets/GameMain/UI/UISprites/{0}.png", assetName);
        }
    }
}
