// Stand-in for the Unity engine's scenes: SceneManager, LoadSceneMode and AsyncOperation (scenes load empty, additively).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        internal string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public enum LoadSceneMode
    {
        Additive = 1,
    }

    // A new scene is empty and becomes the active one; new objects go to the active scene ("Launcher" at first).
    public static class SceneManager
    {
        internal static readonly List<SceneData> s_Scenes = new List<SceneData>();
        private static readonly List<AsyncOperation> s_Unloads = new List<AsyncOperation>();
        private static SceneData s_Active;
        private static SceneData s_DontDestroy;

        static SceneManager()
        {
            ResetScenes();
        }

        internal static SceneData ActiveData { get { return s_Active; } }

        internal static SceneData DontDestroyScene
        {
            get
            {
                if (s_DontDestroy == null)
                {
                    s_DontDestroy = new SceneData { name = "DontDestroyOnLoad" };
                    s_Scenes.Add(s_DontDestroy);
                }
                return s_DontDestroy;
            }
        }

        internal static void ResetScenes()
        {
            s_Scenes.Clear();
            s_Unloads.Clear();
            s_DontDestroy = null;
            s_Active = new SceneData { name = "Launcher" };
            s_Scenes.Add(s_Active);
        }

        // Makes go a root of that scene (from another scene or from no scene; Awake etc. if it starts running).
        internal static void MoveRoot(GameObject go, SceneData scene)
        {
            bool was = go.IsRunning;
            if (go.m_Scene != null)
                go.m_Scene.roots.Remove(go);
            go.m_Scene = scene;
            scene.roots.Add(go);
            go.Changed(was);
        }

        // Only additive loading: the scenes already open stay.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            s_Active = new SceneData { name = sceneName };
            s_Scenes.Add(s_Active);
        }

        // The scene's root objects are destroyed at the end of the frame; then the operation is done.
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            SceneData data = s_Scenes.Find(s => s.name == sceneName);
            if (data == null || data == s_DontDestroy)
            {
                Debug.LogError("Scene to unload is invalid: " + sceneName);
                return null;
            }
            foreach (GameObject root in data.roots.ToArray())
                Object.Destroy(root);
            s_Scenes.Remove(data);
            if (s_Active == data)
                s_Active = s_Scenes.Find(s => s != s_DontDestroy);
            AsyncOperation op = new AsyncOperation();
            s_Unloads.Add(op);
            return op;
        }

        internal static void CompleteUnloads()
        {
            foreach (AsyncOperation op in s_Unloads)
                op.isDone = true;
            s_Unloads.Clear();
        }
    }
}
