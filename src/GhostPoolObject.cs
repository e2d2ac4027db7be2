/*
 * Binds a pooled instance to its Ghost: WakeUp activates it and runs Ghost.Init, while Sleep puts
 * the ghost in Stop, reparents it under the pool and deactivates it.
 */
using UnityEngine;
using CORE;

public class GhostPoolObject : PoolObject<GhostPool, GhostPoolObject, GhostInfo>
{
	public Ghost Ghost;

	protected override void SetReferences()
	{
		Ghost = instance.GetComponent<Ghost>( );
		Ghost.PoolObject = this;
	}

	public override void WakeUp( GhostInfo info )
	{
		instance.SetActive( true );
		Ghost.Init( info );
	}

	public override void Sleep()
	{
		Ghost.Sleep( );
		instance.transform.parent = objectPool.transform;
		instance.SetActive( false );
	}
}
