/*
 * Frightened state: the ghost plays Idle, moves at Speed times FrightSpeedFactor, turns around and
 * keeps stepping one cell at a time in its Direction, drawn with the grayscale material. Unless
 * FrightTime is -1, a callback passed to parent.Invoke starts a blink between the two materials
 * and then switches to Scatter. Exit restores speed and the default material and stops animation,
 * movement and coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using CORE.Extensions;
using CORE.FSM;
using UnityEngine;

public class GhostFrightenedState: State<Ghost, GhostState>
{
    [SerializeField] private Material m_DefaultMaterial;
    [SerializeField] private Material m_GrayScaleMaterial;

    protected override void init()
    {
        StateID = GhostState.Frightened;
    }

    public override void Enter()
    {
        parent.FrameAnimator.StartAnimation("Idle");

        parent.SetSpeed(parent.Speed * parent.FrightSpeedFactor);

        // Mid-step (Location differs from TargetLocation), RevertMoving turns the current move
        // around; when the ghost stands on a cell, only the direction flips and the next step
        // starts at once.
        if (parent.Location != parent.TargetLocation)
        {
            parent.RevertMoving(moveNext);
        }
        else
        {
            parent.RevertDirection();
            moveNext();
        }

        parent.SpriteRenderer.material = m_GrayScaleMaterial;

        if (parent.FrightTime != -1)
        {
            parent.Invoke(() =>
            {
                StartCoroutine(blinking());
            },  parent.FrightTime);
        }
    }

    public override void Exit()
    {
        parent.SetSpeed(parent.Speed);
        parent.SpriteRenderer.material = m_DefaultMaterial;
        parent.FrameAnimator.StopAnimation();
        parent.StopMoving();
        StopAllCoroutines();
    }

    /// <summary>
    /// Each arrival calls moveNext again, so this chain runs until Exit calls StopMoving.
    /// </summary>
    private void moveNext()
    {
        var newLocation = Ghost.GetNextLocation(parent.Location, parent.Direction);

        parent.MoveTo(newLocation, moveNext);
    }

    private IEnumerator blinking()
    {
        parent.SpriteRenderer.material = m_DefaultMaterial;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.material = m_GrayScaleMaterial;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.material = m_DefaultMaterial;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.material = m_GrayScaleMaterial;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.material = m_DefaultMaterial;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.material = m_GrayScaleMaterial;

        // Three default/grayscale flashes over six 0.2 s waits, so Scatter follows 1.2 s after
        // blinking starts.
        yield return new WaitForSeconds(0.2f);

        fsm.ChangeState(GhostState.Scatter);
    }
}
