/*
 * Singleton that turns Lean Touch finger movement into four-way swipes for one callback. Subscribe
 * stores the callback and hooks the finger-down and finger-held events; Unsubscribe swaps in a
 * no-op and unhooks them. Finger-down sets an anchor point. Once the finger is more than about
 * 24.5 pixels away (squared distance 600), the dominant axis picks the direction and the anchor
 * moves to the current point, so a long drag gives several swipes.
 */
using System;
using Lean.Touch;
using UnityEngine;
using CORE;

public class SwipeInput : MultiSceneSingletonGameObject<SwipeInput>
{
    private Vector2 prevPosition;

    /// <summary>
    /// Starts as a no-op so onFingerSet can call it without a null check.
    /// </summary>
    private Action<Vector3Int> swipeAction = (Vector3Int direction) => { };

    public void Subscribe(Action<Vector3Int> action)
    {
        swipeAction = action;
        LeanTouch.OnFingerSet += onFingerSet;
        LeanTouch.OnFingerDown += onFingerDown;
    }

    public void Unsubscribe()
    {
        swipeAction = (Vector3Int direction) => { };
        LeanTouch.OnFingerSet -= onFingerSet;
        LeanTouch.OnFingerDown -= onFingerDown;
    }

    private void onFingerDown(LeanFinger finger)
    {
        prevPosition = finger.ScreenPosition;
    }

    private void onFingerSet(LeanFinger finger)
    {
        if ((prevPosition - finger.ScreenPosition).sqrMagnitude > 600)
        {
            Vector3Int direction = Vector3Int.zero;
            var dif = finger.ScreenPosition - prevPosition;

            // Resetting the anchor here makes the next swipe measure from this point, not from
            // finger-down.
            prevPosition = finger.ScreenPosition;

            // Ties between the axes go to the vertical axis; e.g. dif (30, -40) is mostly vertical
            // and negative, so it gives down.
            if (Mathf.Abs(dif.x) > Mathf.Abs(dif.y))
            {
                if (dif.x > 0)
                {
                    direction = Vector3Int.right;
                }
                else
                {
                    direction = Vector3Int.left;
                }
            }
            else
            {
                if (dif.y > 0)
                {
                    direction = Vector3Int.up;
                }
                else
                {
                    direction = Vector3Int.down;
                }
            }

            swipeAction(direction);
        }
    }
}
