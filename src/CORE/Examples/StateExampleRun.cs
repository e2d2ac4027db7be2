/*
 * RUN state with a nested RunStateEnum machine: Enter builds it and passes the parent's Invoke an
 * IDLE-switch callback and m_RunTime, Update, FixedUpdate and triggers are forwarded to it, and
 * Exit destroys it.
 */
using UnityEngine;
using CORE.FSM;
using CORE.Extensions;

namespace CORE.Examples
{
	public class StateExampleRun : State<FSMExample, StateEnum>
	{
		[SerializeField] private float m_RunTime;

		public RunStateEnum m_InitialState;
		public ScriptableObject[] m_States;

		private StateMachine<FSMExample, RunStateEnum> childFSM;

		protected override void init()
		{
			StateID = StateEnum.RUN;
		}

		public override void Enter()
		{
			// The machine is rebuilt on every entry, so each run restarts from m_InitialState.
			childFSM = new StateMachine<FSMExample, RunStateEnum>(parent, m_States, m_InitialState);
			parent.Invoke(() => fsm.ChangeState(StateEnum.IDLE), m_RunTime);
		}

		public override void Update()
		{
			childFSM.Update();
		}

		public override void FixedUpdate()
		{
			childFSM.FixedUpdate();
		}

		public override void Exit()
		{
			childFSM.Destroy();
		}

		public override void OnTriggerEnter(Collider col)
		{
			childFSM.OnTriggerEnter(col);
		}
	}
}
