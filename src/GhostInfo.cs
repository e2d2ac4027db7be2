/*
 * Carries the spawn cell, speeds and phase durations that Ghost.Init copies one to one.
 */
using UnityEngine;
using CORE;

public class GhostInfo
{
	public Vector3Int Location;
	public float Speed;
	public float MaxSpeed;
	public float ScatterTime;
	public float ChaseTime;
	public float ChaseSpeedFactor;
	public float FrightTime;
	public float FrightSpeedFactor;
	public float DeathTime;
	public float SleepTime;

	/// <summary>
	/// The parameters put sleepTime right after maxSpeed and frightTime after chaseSpeedFactor,
	/// which differs from the field order, so positional calls must follow this list.
	/// </summary>
	public GhostInfo(Vector3Int location, float speed, float maxSpeed,
		float sleepTime, float scatterTime, float chaseTime, float chaseSpeedFactor,
		float frightTime, float frightSpeedFactor, float deathTime)
	{
		Location = location;
		Speed = speed;
		MaxSpeed = maxSpeed;
		SleepTime = sleepTime;
		FrightTime = frightTime;
		FrightSpeedFactor = frightSpeedFactor;
		ScatterTime = scatterTime;
		ChaseTime = chaseTime;
		ChaseSpeedFactor = chaseSpeedFactor;
		DeathTime = deathTime;
	}
}
