/*
 * Drives one grid walker that tweens from cell to cell through Moving. On each arrival it asks the
 * shared GetNextLocation delegate for the next cell and moves on. Motion continues until that
 * delegate returns the current cell or Stop kills the tween. A step that is not in the Orthogonal
 * set jumps there at once, as a tunnel. While CheckCollisions is set, trigger contacts report
 * points, bonuses, ghosts and other walkers to ActionController.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class Pathman : MonoBehaviour
{
    public PathmanPoolObject PoolObject;

    [SerializeField]
    private Moving m_Moving;

    public static bool CheckTunnels = true;

    public bool CheckCollisions;

    /// <summary>
    /// Both delegates are static and shared by every instance, and they must be set before any
    /// MoveTo.
    /// </summary>
    public static Func<Vector3Int, Vector3Int, Vector3Int> GetNextLocation;

    public static Func<Vector3Int, Vector3> GetPosition;

    public Vector3Int Location { get; private set; }

    public Vector3Int TargetLocation { get; private set; }

    public Vector3Int Direction { get; private set; }

    public float Speed { get; private set; }

    public bool InMoving
    {
        get
        {
            return Location != TargetLocation;
        }
    }

    public void Init(PathmanInfo info)
    {
        Location = info.Location;
        TargetLocation = info.Location;
        Speed = info.Speed;
        // Speed must reach Moving before any MoveTo, because Moving ignores moves while its speed
        // is zero or less.
        CheckCollisions = true;
        transform.up = Vector3.up;
        m_Moving.SetSpeed(Speed);
    }

    public void Sleep()
    {
        // Turning collisions off and killing the tween means no arrival callback queues another
        // move while the walker is pooled.
        CheckCollisions = false;
        Stop();
    }

    public void MoveTo(Vector3Int targetLocation, bool changeUp = true)
    {
        if (Location == targetLocation)
        {
            return;
        }

        // A tunnel step snaps the walker to the target and aims it one more cell along its kept
        // Direction: at (0,5) facing (-1,0), a target of (9,5) snaps there and heads for (8,5).
        if (CheckTunnels && !CORE.Helper.Directions.Orthogonal.Contains(targetLocation - Location))
        {
            transform.position = GetPosition(targetLocation);
            Location = targetLocation;
            TargetLocation = targetLocation + Direction;
        }
        else
        {
            TargetLocation = targetLocation;
            Direction = targetLocation - Location;
            if (changeUp)
            {
                transform.up = Direction;
            }
        }

        m_Moving.MoveTo(GetPosition(TargetLocation), () =>
        {
            Location = TargetLocation;
            var newTargetLocation = GetNextLocation(Location, Direction);
            MoveTo(newTargetLocation, changeUp);
        });
    }

    /// <summary>
    /// Swaps Location and TargetLocation and reverses Direction; since Moving times the tween from
    /// the current position, a walker caught mid-step goes back only the distance it covered.
    /// </summary>
    public void RevertMoving(bool changeUp = true)
    {
        var oldLocation = Location;
        Location = TargetLocation;
        TargetLocation = oldLocation;
        Direction = TargetLocation - Location;

        var targetPosition = GetPosition(TargetLocation);
        transform.up = targetPosition - transform.position;

        m_Moving.MoveTo(targetPosition, () =>
        {
            Location = TargetLocation;
            var newTargetLocation = GetNextLocation(Location, Direction);
            MoveTo(newTargetLocation, changeUp);
        });
    }

    public void Stop()
    {
        m_Moving.Stop();
    }

    public void OnTriggerEnter2D(Collider2D col)
    {
        if (CheckCollisions)
        {
            var point = col.gameObject.GetComponent<Point>();
            if (point != null)
            {
                ActionController.PathmanOnPoint(point);
            }

            var bonus = col.gameObject.GetComponent<Bonus>();
            if (bonus != null)
            {
                ActionController.PathmanOnBonus(bonus);
            }

            var ghost = col.gameObject.GetComponent<Ghost>();
            if (ghost != null)
            {
                ActionController.PathmanMetGhost(this, ghost);
            }
            else
            {
                var pathman = col.gameObject.GetComponent<Pathman>();
                if (pathman != null)
                {
                    // Both walkers get this trigger, so each one turns back.
                    ActionController.PathmanMetPathman(this);
                    RevertMoving();
                }
            }
        }
    }
}
