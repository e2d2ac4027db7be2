/*
 * IDLE state: Enter passes the parent's Invoke extension a callback that switches the machine to
 * RUN, along with m_IdleTime.
 */
using UnityEngine;
using CORE.FSM;
using CORE.Extensions;

namespace CORE.Examples
{
	public class StateExampleIdle : State<FSMExample, StateEnum>
	{
		[SerializeField] private float m_IdleTime;

		protected override void init()
		{
			StateID = StateEnum.IDLE;
		}

		public override void Enter()
		{
			parent.Invoke(() => fsm.ChangeState(StateEnum.RUN), m_IdleTime);
		}
	}
}
