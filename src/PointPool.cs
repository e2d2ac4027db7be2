/*
 * Binds the generic CORE object pool to Point pool objects and PointInfo.
 */
using UnityEngine;

public class PointPool : CORE.ObjectPool<PointPool, PointPoolObject, PointInfo>
{
}
