/*
 * Stores a point's grid cell and size and draws big points at twice the normal scale; it has
 * nothing to clear on sleep.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    public PointPoolObject PoolObject;

    public bool IsBig { get; private set; }

    public Vector3Int Location { get; private set; }

    public void Init(PointInfo info)
    {
        IsBig = info.IsBig;
        Location = info.Location;
        transform.localScale = IsBig ? new Vector3(2, 2, 2) : new Vector3(1, 1, 1);
    }

    public void Sleep()
    {

    }
}
