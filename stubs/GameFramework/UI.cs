// Stand-in for GameFramework's UI module: forms opened from views into named groups, with their open, pause, resume and close order.
using System;
using System.Collections.Generic;
using GameFramework;
using UnityEngine;

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Forms are made under the root "UI", one child a group ("UI/Default"), each instance named
    /// after its asset's file ("UI/Default/MenuForm"). The root is kept across scene loads.
    /// </summary>
    public sealed class UIComponent : GameFrameworkComponent
    {
        [SerializeField]
        private string[] m_UIGroupNames = new string[] { "Default" };

        private readonly List<UIGroup> m_UIGroups = new List<UIGroup>();
        private readonly Dictionary<int, string> m_UIFormsBeingLoaded = new Dictionary<int, string>();
        private GameObject m_InstanceRoot;
        private int m_Serial;

        protected override void Awake()
        {
            base.Awake();
            m_InstanceRoot = new GameObject("UI");
            m_InstanceRoot.AddComponent<RectTransform>();
            DontDestroyOnLoad(m_InstanceRoot);
            foreach (string groupName in m_UIGroupNames ?? new string[0])
            {
                GameObject groupObject = new GameObject(groupName);
                groupObject.AddComponent<RectTransform>();
                groupObject.transform.SetParent(m_InstanceRoot.transform);
                m_UIGroups.Add(new UIGroup(groupName, groupObject.transform));
            }
        }

        private void OnDestroy()
        {
            if (m_InstanceRoot != null)
            {
                Destroy(m_InstanceRoot);
            }
        }

        /// <summary>
        /// Loads the view, then in the resource component's next Update instantiates it into the
        /// group, runs the form's OnOpen, pauses the forms under it if pauseCoveredUIForm, and
        /// fires OpenUIFormSuccess, or OpenUIFormFailure.
        /// </summary>
        public int OpenUIForm(string uiFormAssetName, string uiGroupName, int priority, bool pauseCoveredUIForm, object userData)
        {
            if (string.IsNullOrEmpty(uiFormAssetName))
            {
                throw new GameFrameworkException("UI form asset name is invalid.");
            }
            UIGroup uiGroup = m_UIGroups.Find(g => g.Name == uiGroupName);
            if (uiGroup == null)
            {
                throw new GameFrameworkException(string.Format("UI group '{0}' is not exist.", uiGroupName));
            }
            int serialId = ++m_Serial;
            m_UIFormsBeingLoaded.Add(serialId, uiFormAssetName);
            Action<string> failure = errorMessage =>
            {
                Log.Warning("Open UI form '{0}' failure, error message '{1}'.", uiFormAssetName, errorMessage);
                FireEvent(new OpenUIFormFailureEventArgs(uiFormAssetName, errorMessage, userData));
            };
            GameEntry.GetComponent<ResourceComponent>().LoadAsset(uiFormAssetName, asset =>
            {
                m_UIFormsBeingLoaded.Remove(serialId);
                GameObject template = asset as GameObject;
                if (template == null)
                {
                    failure("UI form asset is not a view.");
                    return;
                }
                // This stub makes a new instance on every open; GameFramework first looks in its
                // object pool for a free instance of that asset.
                GameObject instance = Instantiate(template);
                instance.name = System.IO.Path.GetFileNameWithoutExtension(uiFormAssetName);
                instance.transform.SetParent(uiGroup.Transform);
                UIFormLogic logic = instance.GetComponent<UIFormLogic>();
                if (logic == null)
                {
                    Destroy(instance);
                    failure("UI form has no UI form logic.");
                    return;
                }
                UIForm uiForm = instance.AddComponent<UIForm>();
                uiForm.Init(uiFormAssetName, uiGroup, pauseCoveredUIForm, logic);
                logic.InternalInit(uiForm);
                uiGroup.Add(uiForm);
                logic.InternalOpen(userData);
                uiGroup.Refresh();
                FireEvent(new OpenUIFormSuccessEventArgs(uiForm, userData));
            }, errorMessage =>
            {
                m_UIFormsBeingLoaded.Remove(serialId);
                failure(errorMessage);
            });
            return serialId;
        }

        public bool HasUIForm(string uiFormAssetName)
        {
            return GetUIForm(uiFormAssetName) != null;
        }

        public bool IsLoadingUIForm(string uiFormAssetName)
        {
            return m_UIFormsBeingLoaded.ContainsValue(uiFormAssetName);
        }

        public UIForm GetUIForm(string uiFormAssetName)
        {
            foreach (UIGroup uiGroup in m_UIGroups)
            {
                UIForm uiForm = uiGroup.Forms.Find(f => f.UIFormAssetName == uiFormAssetName);
                if (uiForm != null)
                {
                    return uiForm;
                }
            }
            return null;
        }

        /// <summary>
        /// Pauses the form, takes it from its group, runs its OnClose, resumes the forms under it
        /// that it kept paused, and destroys the instance.
        /// </summary>
        public void CloseUIForm(UIForm uiForm)
        {
            if (uiForm == null || uiForm.UIGroup == null || !uiForm.UIGroup.Forms.Contains(uiForm))
            {
                throw new GameFrameworkException("Can not find UI form to close.");
            }
            UIGroup uiGroup = uiForm.UIGroup;
            uiGroup.Remove(uiForm);
            uiForm.Logic.InternalClose(false, null);
            uiGroup.Refresh();
            // This stub destroys the instance; GameFramework puts it back in its object pool and
            // fires CloseUIFormComplete.
            Destroy(uiForm.gameObject);
        }

        private void Update()
        {
            foreach (UIGroup uiGroup in m_UIGroups)
            {
                uiGroup.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }
    }

    public sealed class UIGroup
    {
        // Bottom first: the last form is the top one.
        internal readonly List<UIForm> Forms = new List<UIForm>();
        internal readonly Transform Transform;

        internal UIGroup(string name, Transform transform)
        {
            Name = name;
            Transform = transform;
        }

        public string Name { get; private set; }

        internal void Add(UIForm uiForm)
        {
            Forms.Add(uiForm);
            uiForm.transform.SetAsLastSibling();
        }

        internal void Remove(UIForm uiForm)
        {
            uiForm.SetPaused(true);
            Forms.Remove(uiForm);
        }

        /// <summary>
        /// From the top down: the forms under one opened with pauseCoveredUIForm are paused, the
        /// others resumed.
        /// </summary>
        internal void Refresh()
        {
            // This stub only pauses and resumes forms; GameFramework's refresh also covers and
            // reveals the forms under the top one and updates each form's depth.
            bool pause = false;
            for (int i = Forms.Count - 1; i >= 0; i--)
            {
                UIForm uiForm = Forms[i];
                uiForm.SetPaused(pause);
                pause |= uiForm.PauseCoveredUIForm;
            }
        }

        internal void Update(float elapseSeconds, float realElapseSeconds)
        {
            foreach (UIForm uiForm in Forms.ToArray())
            {
                if (!uiForm.Paused && Forms.Contains(uiForm))
                {
                    uiForm.Logic.InternalUpdate(elapseSeconds, realElapseSeconds);
                }
            }
        }
    }

    public sealed class UIForm : MonoBehaviour
    {
        public string UIFormAssetName { get; private set; }
        public UIGroup UIGroup { get; private set; }
        public bool PauseCoveredUIForm { get; private set; }
        public UIFormLogic Logic { get; private set; }
        internal bool Paused;

        internal void Init(string uiFormAssetName, UIGroup uiGroup, bool pauseCoveredUIForm, UIFormLogic logic)
        {
            UIFormAssetName = uiFormAssetName;
            UIGroup = uiGroup;
            PauseCoveredUIForm = pauseCoveredUIForm;
            Logic = logic;
        }

        internal void SetPaused(bool paused)
        {
            if (Paused != paused)
            {
                Paused = paused;
                if (paused)
                {
                    Logic.InternalPause();
                }
                else
                {
                    Logic.InternalResume();
                }
            }
        }
    }

    /// <summary>
    /// A form's script. Open shows its object, Close hides it; a paused form is hidden until it
    /// is resumed.
    /// </summary>
    public abstract class UIFormLogic : MonoBehaviour
    {
        public UIForm UIForm { get; private set; }

        /// <summary>
        /// This stub runs only open, close, pause, resume and update; GameFramework's form logic
        /// also has init, cover, reveal, refocus, recycle and depth-changed steps.
        /// </summary>
        protected virtual void OnOpen(object userData)
        {
            gameObject.SetActive(true);
        }

        protected virtual void OnClose(bool isShutdown, object userData)
        {
            gameObject.SetActive(false);
        }

        protected virtual void OnPause()
        {
            gameObject.SetActive(false);
        }

        protected virtual void OnResume()
        {
            gameObject.SetActive(true);
        }

        protected virtual void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
        }

        // The UI component's way in to the protected steps above.
        internal void InternalInit(UIForm uiForm) { UIForm = uiForm; }
        internal void InternalOpen(object userData) { OnOpen(userData); }
        internal void InternalClose(bool isShutdown, object userData) { OnClose(isShutdown, userData); }
        internal void InternalPause() { OnPause(); }
        internal void InternalResume() { OnResume(); }
        internal void InternalUpdate(float elapseSeconds, float realElapseSeconds) { OnUpdate(elapseSeconds, realElapseSeconds); }
    }

    public sealed class OpenUIFormSuccessEventArgs : FrameworkEventArgs<OpenUIFormSuccessEventArgs>
    {
        public OpenUIFormSuccessEventArgs(UIForm uiForm, object userData)
        {
            UIForm = uiForm;
            UserData = userData;
        }

        public UIForm UIForm { get; private set; }
        public object UserData { get; private set; }
    }

    public sealed class OpenUIFormFailureEventArgs : FrameworkEventArgs<OpenUIFormFailureEventArgs>
    {
        public OpenUIFormFailureEventArgs(string uiFormAssetName, string errorMessage, object userData)
        {
            UIFormAssetName = uiFormAssetName;
            ErrorMessage = errorMessage;
            UserData = userData;
        }

        public string UIFormAssetName { get; private set; }
        public string ErrorMessage { get; private set; }
        public object UserData { get; private set; }
    }
}
