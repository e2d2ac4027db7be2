/*
 * RUN_FORWARD substate: each frame it moves along transform.forward by m_Speed times deltaTime,
 * any trigger changes the speed, and Enter passes a RUN_LEFT callback and m_RunTime to the
 * parent's Invoke.
 */
using UnityEngine;
using CORE.FSM;
using CORE.Extensions;

namespace CORE.Examples
{
	public class StateExampleRunForward : State<FSMExample, RunStateEnum>
	{
		[SerializeField] private float m_RunTime;

		[SerializeField] private float m_Speed;
		[SerializeField] private float m_SpeedAfterTrigger;
		
		protected override void init()
		{
			StateID = RunStateEnum.RUN_FORWARD;
		}

		public override void Enter()
		{
			parent.Invoke(() => fsm.ChangeState(RunStateEnum.RUN_LEFT), m_RunTime);
		}

		public override void Update()
		{
			transform.Translate(transform.forward * m_Speed * Time.deltaTime);
		}

		public override void OnTriggerEnter(Collider collider)
		{
			// Nothing restores m_Speed, so the new speed stays in effect on later entries.
			m_Speed = m_SpeedAfterTrigger;
		}

		public override void Exit()
		{
			StopAllCoroutines();
		}
	}
}
