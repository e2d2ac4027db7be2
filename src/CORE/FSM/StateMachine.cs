/*
 * A finite state machine for one parent behaviour. It clones each state asset for itself, lets it
 * set its ID, and enters the initial state. ChangeState exits the current state and enters the
 * next (the same state is restarted); Destroy exits the current one. Update, FixedUpdate and
 * OnTriggerEnter go to the current state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CORE.FSM
{
    public class StateMachine<TParent, TState>
        where TParent : MonoBehaviour
        where TState : struct
    {
        private readonly TParent parent;
        private readonly Dictionary<TState, State<TParent, TState>> states = new Dictionary<TState, State<TParent, TState>>();
        private State<TParent, TState> current;

        public TState CurrentState
        {
            get
            {
                return current != null ? current.StateID : default(TState);
            }
        }

        public StateMachine(TParent parent, ScriptableObject[] states, TState initialState)
        {
            this.parent = parent;
            foreach (var asset in states)
            {
                var state = (State<TParent, TState>)UnityEngine.Object.Instantiate(asset);
                state.setUp(parent, this);
                this.states[state.StateID] = state;
            }
            ChangeState(initialState);
        }

        public void ChangeState(TState state)
        {
            exit();
            current = states[state];
            current.coroutines = new CoroutineGroup(parent);
            current.coroutines.Run(current.Enter);
        }

        public void Destroy()
        {
            exit();
        }

        public void Update()
        {
            current?.coroutines.Run(current.Update);
        }

        public void FixedUpdate()
        {
            current?.coroutines.Run(current.FixedUpdate);
        }

        public void OnTriggerEnter(Collider collider)
        {
            var state = current;
            state?.coroutines.Run(() => state.OnTriggerEnter(collider));
        }

        private void exit()
        {
            var state = current;
            if (state == null)
            {
                return;
            }
            state.coroutines.Run(state.Exit);
            state.coroutines.Close();
            if (current == state)
            {
                current = null;
            }
        }
    }
}
