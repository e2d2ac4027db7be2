/*
 * Drives one pooled ghost: its grid cell, its movement between cells and a state machine built
 * from the serialized state assets. Init copies the speed and timing values from GhostInfo and
 * replaces the state machine, which starts in Stop. MoveTo and RevertMoving hand a world target to
 * the Moving component and set Location to TargetLocation in the callback passed to it. Location
 * is therefore the last cell reached, and TargetLocation is the cell being approached. The static
 * delegates give every ghost shared access to field lookups.
 */
using CORE;
using CORE.FSM;
using CORE.Helper;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Ghost : MonoBehaviour
{
	/// <summary>
	/// When false, MoveTo treats every target as a normal step and never jumps through a tunnel.
	/// </summary>
	public static bool CheckTunnels = true;

	/// <summary>
	/// Shared by all ghosts; GetPosition must be assigned before any MoveTo or RevertMoving call.
	/// </summary>
	public static Func<Vector3Int, Vector3Int, Vector3Int> GetNextLocation;
	public static Func<Vector3Int, Vector3> GetPosition;
	public static Func<Vector3Int, List<Vector3Int>> GetToPathmanWay;

	public GhostPoolObject PoolObject;

	[SerializeField]
	private GhostType m_Type;

	[SerializeField]
	private Moving m_Moving;

	[SerializeField]
	private FrameAnimator m_FrameAnimator;

	[SerializeField]
	private SpriteRenderer m_SpriteRenderer;

	[SerializeField]
	private ScriptableObject[] m_States;

	[SerializeField]
	private Sprite m_SplashSprite;

	private StateMachine<Ghost, GhostState> fsm;

	public Camera Camera
	{
		get;
		private set;
	}

	public GhostType Type
	{
		get
		{
			return m_Type;
		}
	}

	public FrameAnimator FrameAnimator
	{
		get
		{
			return m_FrameAnimator;
		}
	}

	public SpriteRenderer SpriteRenderer
	{
		get
		{
			return m_SpriteRenderer;
		}
	}

	public Sprite SplashSprite
	{
		get
		{
			return m_SplashSprite;
		}
	}

	public Vector3 Target
	{
		get;
		private set;
	}

	public Vector3Int Location
	{
		get;
		private set;
	}

	public Vector3Int TargetLocation
	{
		get;
		private set;
	}

	public Vector3Int Direction
	{
		get;
		private set;
	}

	public float Speed
	{
		get;
		private set;
	}

	public float MaxSpeed
	{
		get;
		private set;
	}

	public float FrightTime
	{
		get;
		private set;
	}

	public float FrightSpeedFactor
	{
		get;
		private set;
	}

	public float ScatterTime
	{
		get;
		private set;
	}

	public float ChaseTime
	{
		get;
		private set;
	}

	public float ChaseSpeedFactor
	{
		get;
		private set;
	}

	public float SleepTime
	{
		get;
		private set;
	}

	public float DeathTime
	{
		get;
		private set;
	}

	/// <summary>
	/// Reports Stop when no state machine exists.
	/// </summary>
	public GhostState State
	{
		get
		{
			if (fsm != null)
			{
				return fsm.CurrentState;
			}
			return GhostState.Stop;
		}
	}

	private void Awake()
	{
		Camera = FindObjectOfType<Camera>();
		fsm = new StateMachine<Ghost, GhostState>(this, m_States, GhostState.Stop);
	}

	public void Init(GhostInfo info)
	{
		Location = info.Location;
		TargetLocation = info.Location;
		Speed = info.Speed;
		MaxSpeed = info.MaxSpeed;
		SleepTime = info.SleepTime;
		FrightTime = info.FrightTime;
		FrightSpeedFactor = info.FrightSpeedFactor;
		ScatterTime = info.ScatterTime;
		ChaseTime = info.ChaseTime;
		ChaseSpeedFactor = info.ChaseSpeedFactor;
		DeathTime = info.DeathTime;
		Direction = Vector3Int.zero;
		// The old state machine is destroyed before a fresh one is created, so a reused instance
		// starts again in Stop.
		if (fsm != null)
		{
			fsm.Destroy();
		}
		fsm = new StateMachine<Ghost, GhostState>(this, m_States, GhostState.Stop);
		m_Moving.SetSpeed(Speed);
	}

	public void Sleep()
	{
		ChangeState(GhostState.Stop);
	}

	public void ChangeState(GhostState state)
	{
		fsm.ChangeState(state);
	}

	public void SetSpeed(float speed)
	{
		m_Moving.SetSpeed(speed);
	}

	public void MoveTo(Vector3Int targetLocation, Action action)
	{
		// Moving to the current cell does nothing, and action is not called.
		if (Location == targetLocation)
		{
			return;
		}

		// A one-cell orthogonal step is walked; any other offset is treated as a tunnel exit.
		if (!CheckTunnels || Directions.Orthogonal.Contains(targetLocation - Location))
		{
			Direction = targetLocation - Location;
			TargetLocation = targetLocation;
		}
		else
		{
			// Tunnel: jump straight to the target and keep going one cell in the current
			// Direction. E.g. at (0,5) heading (-1,0) with target (19,5), the ghost appears at
			// (19,5) and walks to (18,5).
			transform.position = GetPosition(targetLocation);
			Location = targetLocation;
			TargetLocation = targetLocation + Direction;
		}
		m_Moving.MoveTo(GetPosition(TargetLocation), () =>
		{
			Location = TargetLocation;
			if (action != null)
			{
				action();
			}
		});
	}

	/// <summary>
	/// Turns back mid-step by swapping the two cells: going from (2,3) toward (3,3), Location
	/// becomes (3,3), TargetLocation (2,3) and Direction (-1,0).
	/// </summary>
	public void RevertMoving(Action action)
	{
		Vector3Int tmp = Location;
		Location = TargetLocation;
		TargetLocation = tmp;
		Direction = TargetLocation - Location;
		Vector3 targetPosition = GetPosition(TargetLocation);
		m_Moving.MoveTo(targetPosition, () =>
		{
			Location = TargetLocation;
			if (action != null)
			{
				action();
			}
		});
	}

	/// <summary>
	/// Flips only the stored Direction; no movement starts.
	/// </summary>
	public void RevertDirection()
	{
		Direction = new Vector3Int(-Direction.x, -Direction.y, 0);
	}

	public void StopMoving()
	{
		m_Moving.Stop();
	}
}
