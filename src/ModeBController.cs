/*
 * Steers pathmans by swipes, building on mode A. The last swipe is kept as a wished direction, and
 * a pathman turns into it as soon as the field opens that way, otherwise going straight on.
 * Building a level resets the wish and never creates arrows, whatever the caller asks.
 */
using System.Linq;
using UnityEngine;

public class ModeBController : ModeAController
{
    private Vector3Int wishedDirection;
    private SwipeInput swipeInput;

    public override Vector3Int GetNextPathmanLocation(Vector3Int location, Vector3Int direction)
    {
        // Tunnels as in mode A: out of one end into the other
        if (tunnelsLocations.Contains(location))
        {
            if (direction.x != 0)
            {
                // Any guards FirstOrDefault, whose default would be the cell (0,0,0). For example,
                // moving right on the tunnel at (0,5) with another tunnel at (12,5) gives (12,5).
                if (tunnelsLocations.Any(t => t.y == location.y && t.x != location.x))
                {
                    return tunnelsLocations.FirstOrDefault(t => t.y == location.y && t.x != location.x);
                }
            }
            else if (direction.y != 0)
            {
                if (tunnelsLocations.Any(t => t.x == location.x && t.y != location.y))
                {
                    return tunnelsLocations.FirstOrDefault(t => t.x == location.x && t.y != location.y);
                }
            }
        }

        // The wished direction where the field allows it, else straight on, else stop at the wall
        var opportunityDirections = m_Field.GetDirections(location);
        if (opportunityDirections.Contains(wishedDirection))
        {
            return location + wishedDirection;
        }

        if (opportunityDirections.Contains(direction))
        {
            return location + direction;
        }

        return location;
    }

    protected override void subscribe()
    {
        base.subscribe();

        swipeInput = SwipeInput.Instance;
        swipeInput.Subscribe(onSwipe);
    }

    protected override void unsubscribe()
    {
        base.unsubscribe();

        if (swipeInput != null)
        {
            swipeInput.Unsubscribe();
            swipeInput = null;
        }
    }

    protected override void createObjects(int[,] map, bool needCreatePoints, bool needCreateArrows)
    {
        wishedDirection = Vector3Int.zero;
        base.createObjects(map, needCreatePoints, false);
    }

    private void onSwipe(Vector3Int direction)
    {
        if (IsPause)
        {
            return;
        }

        wishedDirection = direction;
        foreach (var pathman in pathmans)
        {
            if (!pathman.InMoving)
            {
                // A resting pathman starts moving at once. For example, idle at (3,4), with a wish
                // of up and the cell above open, it moves to (3,5).
                pathman.MoveTo(GetNextPathmanLocation(pathman.Location, pathman.Direction));
            }
            else if (pathman.Direction == new Vector3Int(-direction.x, -direction.y, 0))
            {
                pathman.RevertMoving();
            }
        }
    }
}
