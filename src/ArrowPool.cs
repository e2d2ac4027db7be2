/*
 * Object pool of ArrowPoolObject entries configured with ArrowInfo.
 */
using CORE;

public class ArrowPool : ObjectPool<ArrowPool, ArrowPoolObject, ArrowInfo>
{
}
