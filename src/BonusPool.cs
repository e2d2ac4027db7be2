/*
 * Object pool of BonusPoolObject entries, woken with an int lifetime.
 */
using CORE;

public class BonusPool : ObjectPool<BonusPool, BonusPoolObject, int>
{
}
