/*
 * Binds a pooled instance to its Bonus: WakeUp activates it and starts its lifetime, Sleep stops
 * its coroutines, reparents it under the pool and hides it.
 */
using UnityEngine;
using CORE;

public class BonusPoolObject : PoolObject<BonusPool, BonusPoolObject, int>
{
	public Bonus Bonus;

	protected override void SetReferences()
	{
		Bonus = instance.GetComponent<Bonus>( );
		Bonus.PoolObject = this;
	}

	public override void WakeUp( int lifetime )
	{
		instance.SetActive( true );
		Bonus.Init( lifetime );
	}

	public override void Sleep()
	{
		Bonus.Sleep( );
		instance.transform.parent = objectPool.transform;
		instance.SetActive( false );
	}
}
