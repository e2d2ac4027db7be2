/*
 * Object pool of GhostPoolObject entries configured with GhostInfo.
 */
using CORE;

public class GhostPool : ObjectPool<GhostPool, GhostPoolObject, GhostInfo>
{
}
