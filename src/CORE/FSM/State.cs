/*
 * One state of a StateMachine, kept as a ScriptableObject asset and cloned for each machine. init
 * sets its StateID. Coroutines it starts and timers it sets on its parent while its code runs
 * belong to this entry of the state: StopAllCoroutines stops only those, and the machine stops
 * them when the state exits.
 */
using System.Collections;
using UnityEngine;

namespace CORE.FSM
{
    public abstract class State<TParent, TState> : ScriptableObject
        where TParent : MonoBehaviour
        where TState : struct
    {
        protected TParent parent;
        protected StateMachine<TParent, TState> fsm;

        internal CoroutineGroup coroutines;

        public TState StateID { get; protected set; }

        protected Transform transform
        {
            get
            {
                return parent.transform;
            }
        }

        internal void setUp(TParent parent, StateMachine<TParent, TState> fsm)
        {
            this.parent = parent;
            this.fsm = fsm;
            coroutines = new CoroutineGroup(parent);
            init();
        }

        protected abstract void init();

        public virtual void Enter()
        {
        }

        public virtual void Exit()
        {
        }

        public virtual void Update()
        {
        }

        public virtual void FixedUpdate()
        {
        }

        public virtual void OnTriggerEnter(Collider collider)
        {
        }

        protected Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = parent.StartCoroutine(routine);
            coroutines.Add(parent, coroutine);
            return coroutine;
        }

        protected void StopAllCoroutines()
        {
            coroutines.StopAll();
        }
    }
}
