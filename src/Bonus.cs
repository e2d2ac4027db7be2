/*
 * Pooled bonus pickup identified by a serialized type number; Init schedules its own return to the
 * pool once lifetime elapses.
 */
using CORE.Extensions;
using UnityEngine;

public class Bonus : MonoBehaviour
{
	public BonusPoolObject PoolObject;

	[SerializeField]
	private int m_Type;

	public int Type
	{
		get
		{
			return m_Type;
		}
	}

	public void Init(int lifetime)
	{
		// Return after the lifetime to pool
		this.Invoke(() =>
		{
			PoolObject.ReturnToPool();
		}, lifetime);
	}

	public void Sleep()
	{
		StopAllCoroutines();
	}
}
