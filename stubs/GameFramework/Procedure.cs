// Stand-in for GameFramework's state machine and procedure modules and UGF's procedure component that runs them.
using System;
using System.Collections.Generic;
using GameFramework.Fsm;
using GameFramework.Procedure;
using UnityEngine;

namespace GameFramework.Fsm
{
    public interface IFsm<T> where T : class
    {
        void SetData<TData>(string name, TData data) where TData : Variable;

        TData GetData<TData>(string name) where TData : Variable;
    }

    public abstract class FsmState<T> where T : class
    {
        protected virtual void OnEnter(IFsm<T> fsm)
        {
        }

        protected virtual void OnUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds)
        {
        }

        protected virtual void OnLeave(IFsm<T> fsm, bool isShutdown)
        {
        }

        protected void ChangeState<TState>(IFsm<T> fsm) where TState : FsmState<T>
        {
            Fsm<T> fsmImplement = fsm as Fsm<T>;
            if (fsmImplement == null)
            {
                throw new GameFrameworkException("FSM is invalid.");
            }
            fsmImplement.ChangeState(typeof(TState));
        }

        // The state machine's way in to the protected steps above.
        internal void InternalEnter(IFsm<T> fsm) { OnEnter(fsm); }
        internal void InternalUpdate(IFsm<T> fsm, float elapseSeconds, float realElapseSeconds) { OnUpdate(fsm, elapseSeconds, realElapseSeconds); }
        internal void InternalLeave(IFsm<T> fsm, bool isShutdown) { OnLeave(fsm, isShutdown); }
    }

    /// <summary>
    /// One state at a time: ChangeState leaves the current state and enters the next at once;
    /// the data survives the changes.
    /// </summary>
    internal sealed class Fsm<T> : IFsm<T> where T : class
    {
        private readonly Dictionary<Type, FsmState<T>> m_States = new Dictionary<Type, FsmState<T>>();
        private readonly Dictionary<string, Variable> m_Datas = new Dictionary<string, Variable>();

        public Fsm(FsmState<T>[] states)
        {
            foreach (FsmState<T> state in states)
            {
                if (m_States.ContainsKey(state.GetType()))
                {
                    throw new GameFrameworkException(string.Format("FSM state '{0}' is already exist.", state.GetType().FullName));
                }
                m_States.Add(state.GetType(), state);
            }
        }

        public FsmState<T> CurrentState { get; private set; }

        public void Start(Type stateType)
        {
            if (CurrentState != null)
            {
                throw new GameFrameworkException("FSM is running, can not start again.");
            }
            CurrentState = GetState(stateType);
            CurrentState.InternalEnter(this);
        }

        public void Update(float elapseSeconds, float realElapseSeconds)
        {
            if (CurrentState != null)
            {
                CurrentState.InternalUpdate(this, elapseSeconds, realElapseSeconds);
            }
        }

        public void ChangeState(Type stateType)
        {
            if (CurrentState == null)
            {
                throw new GameFrameworkException("Current state is invalid.");
            }
            FsmState<T> state = GetState(stateType);
            CurrentState.InternalLeave(this, false);
            CurrentState = state;
            CurrentState.InternalEnter(this);
        }

        public void Shutdown()
        {
            if (CurrentState != null)
            {
                FsmState<T> state = CurrentState;
                CurrentState = null;
                state.InternalLeave(this, true);
            }
            m_States.Clear();
            m_Datas.Clear();
        }

        public void SetData<TData>(string name, TData data) where TData : Variable
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new GameFrameworkException("Data name is invalid.");
            }
            m_Datas[name] = data;
        }

        public TData GetData<TData>(string name) where TData : Variable
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new GameFrameworkException("Data name is invalid.");
            }
            Variable data;
            return m_Datas.TryGetValue(name, out data) ? (TData)data : null;
        }

        private FsmState<T> GetState(Type stateType)
        {
            FsmState<T> state;
            if (stateType == null || !m_States.TryGetValue(stateType, out state))
            {
                throw new GameFrameworkException(string.Format("FSM can not find state '{0}'.", stateType == null ? "<null>" : stateType.FullName));
            }
            return state;
        }
    }
}

namespace GameFramework.Procedure
{
    /// <summary>
    /// The owner type of the procedure state machine.
    /// </summary>
    public interface IProcedureManager
    {
    }

    public abstract class ProcedureBase : FsmState<IProcedureManager>
    {
    }
}

namespace UnityGameFramework.Runtime
{
    /// <summary>
    /// Makes one instance of each procedure type the launcher names (full names, in this
    /// assembly) and, in Start, enters the entrance procedure; each Update runs the current
    /// procedure's OnUpdate.
    /// </summary>
    public sealed class ProcedureComponent : GameFrameworkComponent
    {
        [SerializeField]
        private string[] m_AvailableProcedureTypeNames = null;

        [SerializeField]
        private string m_EntranceProcedureTypeName = null;

        private Fsm<IProcedureManager> m_ProcedureFsm;

        public ProcedureBase CurrentProcedure
        {
            get { return m_ProcedureFsm == null ? null : (ProcedureBase)m_ProcedureFsm.CurrentState; }
        }

        /// <summary>
        /// This stub enters the entrance procedure directly in Start. UGF's Start is a coroutine
        /// that waits for the end of the first frame before starting the procedure, so by then the
        /// other components' Start methods have run.
        /// </summary>
        private void Start()
        {
            string[] typeNames = m_AvailableProcedureTypeNames ?? new string[0];
            ProcedureBase[] procedures = new ProcedureBase[typeNames.Length];
            Type entranceType = null;
            for (int i = 0; i < typeNames.Length; i++)
            {
                // Type.GetType with a name that carries no assembly finds only types of the
                // calling assembly or the core library. UGF looks the name up in every loaded
                // assembly.
                Type procedureType = Type.GetType(typeNames[i]);
                if (procedureType == null || !typeof(ProcedureBase).IsAssignableFrom(procedureType) || procedureType.IsAbstract)
                {
                    Log.Error("Can not find procedure type '{0}'.", typeNames[i]);
                    return;
                }
                procedures[i] = (ProcedureBase)Activator.CreateInstance(procedureType);
                if (typeNames[i] == m_EntranceProcedureTypeName)
                {
                    entranceType = procedureType;
                }
            }
            if (entranceType == null)
            {
                Log.Error("Entrance procedure '{0}' is not among the available procedures.", m_EntranceProcedureTypeName);
                return;
            }
            m_ProcedureFsm = new Fsm<IProcedureManager>(procedures);
            m_ProcedureFsm.Start(entranceType);
        }

        /// <summary>
        /// In UGF the procedures are not updated from this component's own Update. The base
        /// component's Update updates them along with the other framework modules.
        /// </summary>
        private void Update()
        {
            if (m_ProcedureFsm != null)
            {
                m_ProcedureFsm.Update(Time.deltaTime, Time.unscaledDeltaTime);
            }
        }

        private void OnDestroy()
        {
            if (m_ProcedureFsm != null)
            {
                Fsm<IProcedureManager> procedureFsm = m_ProcedureFsm;
                m_ProcedureFsm = null;
                procedureFsm.Shutdown();
            }
        }
    }
}
