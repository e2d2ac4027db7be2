/*
 * Binds the generic CORE object pool to Pathman pool objects and PathmanInfo.
 */
using UnityEngine;

public class PathmanPool : CORE.ObjectPool<PathmanPool, PathmanPoolObject, PathmanInfo>
{
}
