/*
 * Builds a StateMachine in Start from the serialized state assets and the initial state, forwards
 * Update, FixedUpdate and trigger entries to it, and destroys it in OnDestroy.
 */
using UnityEngine;
using CORE.FSM;

namespace CORE.Examples
{
	public class FSMExample : MonoBehaviour
	{
		public ScriptableObject[] m_States;
		public StateEnum m_InitialState;

		public StateMachine<FSMExample, StateEnum> FSM { get; private set; }

		private void OnDestroy()
		{
			FSM.Destroy();
		}

		private void Start()
		{
			FSM = new StateMachine<FSMExample, StateEnum>(this, m_States, m_InitialState);
		}

		private void Update()
		{
			FSM.Update();
		}
		
		private void FixedUpdate()
		{
			FSM.FixedUpdate();
		}

		private void OnTriggerEnter(Collider col)
		{
			FSM.OnTriggerEnter(col);
		}
	}
}
