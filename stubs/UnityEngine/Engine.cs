// Stand-in for the Unity engine's player loop: the simulated clock, messages, coroutines, Destroy, and the host's hooks.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEditor;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameStep = 0.02f;

        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<Object> s_DestroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // Set once OnApplicationQuit has been sent (Quit or Application.Quit).
        public static bool HasQuit { get; private set; }

        // The folder holding Assets/: GAME_ROOT, else searched upward from the current directory, then from the program's.
        public static string ProjectRoot
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("GAME_ROOT");
                if (!string.IsNullOrEmpty(root))
                    return root;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                {
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                            return d.FullName;
                    }
                }
                return Directory.GetCurrentDirectory();
            }
        }

        // Destroys every object and forgets scenes, loaded assets, coroutines and time; log listeners stay.
        public static void Reset()
        {
            foreach (SceneData scene in SceneManager.s_Scenes.ToArray())
            {
                foreach (GameObject root in scene.roots.ToArray())
                    QueueDestroy(root);
            }
            FlushDestroyed();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            SceneManager.ResetScenes();
            AssetDatabase.ClearCache();
            Time.s_Time = 0.0;
            Time.s_Frame = 0;
            Time.timeScale = 1f;
            Random.InitState(0);
            HasQuit = false;
        }

        // One frame: Start of new behaviours, Update, coroutines, then the objects destroyed in the frame go.
        public static void Step()
        {
            Time.s_Frame++;
            Time.s_Time += Time.deltaTime;
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            for (bool started = true; started; )
            {
                started = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                    {
                        mb.m_Started = started = true;
                        Call(mb, "Start");
                    }
                }
            }
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && mb.isActiveAndEnabled && !mb.m_Destroyed)
                    Call(mb, "Update");
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (!co.m_Done && co.m_Frame != Time.s_Frame && Ready(co))
                {
                    co.m_Frame = Time.s_Frame;
                    Advance(co);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
            FlushDestroyed();
        }

        // Steps until that much simulated (unscaled) time has passed.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void SetPause(bool paused)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.gameObject.IsRunning)
                    Call(mb, "OnApplicationPause", paused);
            }
        }

        public static void Quit()
        {
            HasQuit = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                    Call(mb, "OnApplicationQuit");
            }
        }

        public static GameObject LoadView(string assetPath)
        {
            return AssetDatabase.LoadAssetAtPath<GameObject>(assetPath);
        }

        // The open UI as text: each active, unflattened object with a RectTransform, by its path from its scene root,
        // with its Text in quotes and [button] (pressable) or [button off].
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (SceneData scene in SceneManager.s_Scenes)
            {
                foreach (GameObject root in scene.roots)
                    Dump(root.transform, root.name, sb);
            }
            return sb.ToString();
        }

        private static void Dump(Transform t, string path, StringBuilder sb)
        {
            // An object scaled flat to nothing is not seen, nor is anything under it.
            if (!t.gameObject.activeSelf || t.localScale.x == 0 || t.localScale.y == 0)
                return;
            if (t is RectTransform)
            {
                sb.Append(path);
                Text text = t.GetComponent<Text>();
                if (text != null)
                    sb.Append("  \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                Button button = t.GetComponent<Button>();
                if (button != null)
                    sb.Append(Pressable(button) ? "  [button]" : "  [button off]");
                sb.Append('\n');
            }
            foreach (Transform child in t.m_Children)
                Dump(child, path + "/" + child.name, sb);
        }

        private static bool Pressable(Button button)
        {
            return button.interactable && button.isActiveAndEnabled;
        }

        // Presses the Button of the active object at that path (as Screen prints it); false if there is none to press.
        public static bool Click(string path)
        {
            string[] parts = path.Split('/');
            foreach (SceneData scene in SceneManager.s_Scenes.ToArray())
            {
                foreach (GameObject root in scene.roots.ToArray())
                {
                    GameObject go = FindActive(root.transform, parts, 0);
                    Button button = go == null ? null : go.GetComponent<Button>();
                    if (button != null && Pressable(button))
                    {
                        try
                        {
                            button.onClick.Invoke();
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        private static GameObject FindActive(Transform t, string[] parts, int i)
        {
            if (!t.gameObject.activeSelf || t.name != parts[i])
                return null;
            if (i == parts.Length - 1)
                return t.gameObject;
            foreach (Transform child in t.m_Children)
            {
                GameObject go = FindActive(child, parts, i + 1);
                if (go != null)
                    return go;
            }
            return null;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!Object.IsNull(obj) && !s_DestroyQueue.Contains(obj))
                s_DestroyQueue.Add(obj);
        }

        // OnDisable/OnDestroy as Unity sends them, then the objects leave the tree and compare equal to null.
        private static void FlushDestroyed()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object obj = s_DestroyQueue[0];
                s_DestroyQueue.RemoveAt(0);
                if (obj.m_Destroyed)
                    continue;
                if (obj is GameObject)
                    DestroyObject((GameObject)obj);
                else if (obj is Transform)
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                else if (obj is Component)
                {
                    Component c = (Component)obj;
                    Bye(c, c.gameObject.IsRunning);
                    c.gameObject.m_Components.Remove(c);
                }
                else
                    obj.m_Destroyed = true;
            }
            SceneManager.CompleteUnloads();
        }

        private static void DestroyObject(GameObject go)
        {
            List<Transform> tree = new List<Transform>();
            GameObject.Collect(go, typeof(Transform), true, tree);
            List<bool> running = tree.ConvertAll(t => t.gameObject.IsRunning);
            for (int i = 0; i < tree.Count; i++)
            {
                foreach (Component c in tree[i].gameObject.m_Components.ToArray())
                    Bye(c, running[i]);
            }
            Transform t = go.transform;
            if (t.m_Parent != null)
                t.m_Parent.m_Children.Remove(t);
            else if (go.m_Scene != null)
                go.m_Scene.roots.Remove(go);
            go.m_Scene = null;
            foreach (Transform g in tree)
            {
                g.gameObject.m_Destroyed = true;
                foreach (Component c in g.gameObject.m_Components)
                    c.m_Destroyed = true;
            }
        }

        private static void Bye(Component c, bool running)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && mb.m_Awoken)
            {
                if (running && mb.enabled)
                    Call(mb, "OnDisable");
                Call(mb, "OnDestroy");
            }
            if (mb != null)
                StopRoutines(mb);
            c.m_Destroyed = true;
        }

        // Awake once, then OnEnable if enabled: the object has become active in a scene.
        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.IsRunning)
                Call(mb, "OnEnable");
        }

        internal static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_Awoken && mb.enabled)
                Call(mb, "OnDisable");
            StopRoutines(mb);
        }

        // A method of that name and parameter count, public or private, declared by the type or a base script class.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo found;
            if (s_Methods.TryGetValue(key, out found))
                return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                }
            }
            s_Methods[key] = found;
            return found;
        }

        // Sends a message if the script has it; an exception is logged and the caller goes on, as in Unity.
        internal static object Call(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            return m == null ? null : Invoke(target, m, args);
        }

        private static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // To every script on an active object: a method with one parameter (given value) or none.
        internal static void SendMessage(GameObject go, string message, object value)
        {
            if (!go.IsRunning)
                return;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                MethodInfo m = FindMethod(mb.GetType(), message, 1);
                if (m != null)
                {
                    Invoke(mb, m, new[] { value });
                    received = true;
                }
                else if ((m = FindMethod(mb.GetType(), message, 0)) != null)
                {
                    Invoke(mb, m, new object[0]);
                    received = true;
                }
            }
            if (!received)
                Debug.LogError("SendMessage " + message + " has no receiver!");
        }

        // Runs the routine to its first yield now; it goes on in later frames after Update.
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!owner.gameObject.IsRunning)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(owner, routine);
            co.m_Frame = Time.s_Frame;
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
            {
                if (co.m_Owner == owner)
                    co.m_Done = true;
            }
        }

        private static bool Ready(Coroutine co)
        {
            return Time.s_Time + 1e-5 >= co.m_ResumeAt;
        }

        // Runs the routine to its next WaitForSeconds, which sets when it resumes, or to its end.
        private static void Advance(Coroutine co)
        {
            try
            {
                if (co.m_Routine.MoveNext())
                {
                    WaitForSeconds wait = co.m_Routine.Current as WaitForSeconds;
                    co.m_ResumeAt = Time.s_Time + (wait == null ? 0 : wait.m_Seconds);
                }
                else
                    co.m_Done = true;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                co.m_Done = true;
            }
        }
    }
}
