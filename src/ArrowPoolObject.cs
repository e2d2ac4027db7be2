/*
 * Binds a pooled instance to its Arrow: WakeUp activates it and runs Arrow.Init, while Sleep
 * unsubscribes the arrow, reparents it under the pool and deactivates it.
 */
using UnityEngine;
using CORE;

public class ArrowPoolObject : PoolObject<ArrowPool, ArrowPoolObject, ArrowInfo>
{
	public Arrow Arrow;

	protected override void SetReferences()
	{
		Arrow = instance.GetComponent<Arrow>( );
		Arrow.PoolObject = this;
	}

	public override void WakeUp( ArrowInfo arrowInfo )
	{
		instance.SetActive( true );
		Arrow.Init( arrowInfo );
	}

	public override void Sleep()
	{
		Arrow.Sleep( );
		instance.transform.parent = objectPool.transform;
		instance.SetActive( false );
	}
}
