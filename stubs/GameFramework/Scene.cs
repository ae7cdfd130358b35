// Stand-in for GameFramework's scene module: scenes loaded and unloaded additively through the engine's SceneManager, with their events.
using System.Collections.Generic;
using GameFramework;
using GameFramework.Scene;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace GameFramework.Scene
{
    internal static class SceneAssetName
    {
        /// <summary>
        /// A scene asset name is "Assets/.../Name.unity"; the engine knows the scene as "Name".
        /// </summary>
        public static string GetSceneName(string sceneAssetName)
        {
            if (string.IsNullOrEmpty(sceneAssetName) || !sceneAssetName.StartsWith("Assets/") || !sceneAssetName.EndsWith(".unity"))
            {
                return null;
            }
            int start = sceneAssetName.LastIndexOf('/') + 1;
            return sceneAssetName.Substring(start, sceneAssetName.Length - start - ".unity".Length);
        }
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// A scene asked for is loaded in this component's next Update (an empty scene, made the
    /// active one), which fires LoadSceneUpdate then LoadSceneSuccess; an unloaded scene fires
    /// UnloadSceneSuccess once the engine has destroyed its objects.
    /// </summary>
    public sealed class SceneComponent : GameFrameworkComponent
    {
        private readonly List<string> m_LoadedSceneAssetNames = new List<string>();
        private readonly List<string> m_LoadingSceneAssetNames = new List<string>();
        private readonly Dictionary<string, AsyncOperation> m_UnloadingScenes = new Dictionary<string, AsyncOperation>();
        private readonly FrameQueue m_Queue = new FrameQueue();

        public string[] GetLoadedSceneAssetNames()
        {
            return m_LoadedSceneAssetNames.ToArray();
        }

        public void LoadScene(string sceneAssetName, int priority, object userData)
        {
            string sceneName = SceneAssetName.GetSceneName(sceneAssetName);
            if (sceneName == null)
            {
                // An invalid name fires LoadSceneFailure in this stub; GameFramework logs an error
                // and returns without firing an event.
                FireEvent(new LoadSceneFailureEventArgs(sceneAssetName, string.Format("Scene asset name '{0}' is invalid.", sceneAssetName), userData));
                return;
            }
            if (m_UnloadingScenes.ContainsKey(sceneAssetName))
            {
                throw new GameFrameworkException(string.Format("Scene asset '{0}' is being unloaded.", sceneAssetName));
            }
            if (m_LoadingSceneAssetNames.Contains(sceneAssetName))
            {
                throw new GameFrameworkException(string.Format("Scene asset '{0}' is being loaded.", sceneAssetName));
            }
            if (m_LoadedSceneAssetNames.Contains(sceneAssetName))
            {
                throw new GameFrameworkException(string.Format("Scene asset '{0}' is already loaded.", sceneAssetName));
            }
            m_LoadingSceneAssetNames.Add(sceneAssetName);
            m_Queue.Add(() =>
            {
                // This stub reports progress once, at 1; GameFramework fires this event repeatedly
                // as the load goes on.
                FireEvent(new LoadSceneUpdateEventArgs(1f, userData));
                SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
                m_LoadingSceneAssetNames.Remove(sceneAssetName);
                m_LoadedSceneAssetNames.Add(sceneAssetName);
                FireEvent(new LoadSceneSuccessEventArgs(sceneAssetName, userData));
            });
        }

        public void UnloadScene(string sceneAssetName)
        {
            if (!m_LoadedSceneAssetNames.Remove(sceneAssetName))
            {
                throw new GameFrameworkException(string.Format("Scene asset '{0}' is not loaded yet.", sceneAssetName));
            }
            m_UnloadingScenes.Add(sceneAssetName, SceneManager.UnloadSceneAsync(SceneAssetName.GetSceneName(sceneAssetName)));
        }

        private void Update()
        {
            m_Queue.Run();
            foreach (string sceneAssetName in new List<string>(m_UnloadingScenes.Keys))
            {
                AsyncOperation operation = m_UnloadingScenes[sceneAssetName];
                if (operation == null || operation.isDone)
                {
                    m_UnloadingScenes.Remove(sceneAssetName);
                    FireEvent(new UnloadSceneSuccessEventArgs(sceneAssetName));
                }
            }
        }
    }

    public sealed class LoadSceneSuccessEventArgs : FrameworkEventArgs<LoadSceneSuccessEventArgs>
    {
        public LoadSceneSuccessEventArgs(string sceneAssetName, object userData)
        {
            SceneAssetName = sceneAssetName;
            UserData = userData;
        }

        public string SceneAssetName { get; private set; }
        public object UserData { get; private set; }
    }

    public sealed class LoadSceneFailureEventArgs : FrameworkEventArgs<LoadSceneFailureEventArgs>
    {
        public LoadSceneFailureEventArgs(string sceneAssetName, string errorMessage, object userData)
        {
            SceneAssetName = sceneAssetName;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public string SceneAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
    }

    public sealed class LoadSceneUpdateEventArgs : FrameworkEventArgs<LoadSceneUpdateEventArgs>
    {
        public LoadSceneUpdateEventArgs(float progress, object userData)
        {
            Progress = progress;
            UserData = userData;
        }

        public float Progress { get; private set; }
        public object UserData { get; private set; }
    }

    /// <summary>
    /// Fired for each dependency asset of a scene being loaded; scenes here have none.
    /// </summary>
    public sealed class LoadSceneDependencyAssetEventArgs : FrameworkEventArgs<LoadSceneDependencyAssetEventArgs>
    {
        /// <summary>
        /// This stub carries only UserData; GameFramework's event also carries the scene and
        /// dependency asset names and the loaded and total counts.
        /// </summary>
        public object UserData { get; }
    }

    public sealed class UnloadSceneSuccessEventArgs : FrameworkEventArgs<UnloadSceneSuccessEventArgs>
    {
        public UnloadSceneSuccessEventArgs(string sceneAssetName)
        {
            SceneAssetName = sceneAssetName;
        }

        public string SceneAssetName { get; private set; }
    }
}
