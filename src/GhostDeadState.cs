/*
 * Dead state: the ghost shows SplashSprite and pulses its scale in an endless yoyo tween. Unless
 * DeathTime is -1, a callback handed to parent.Invoke with DeathTime starts a coroutine that stops
 * the pulse, blinks the sprite and switches to Scatter. Exit kills the tween, restores scale and
 * visibility, clears the sprite and cycles the ghost object's active flag.
 */
using System.Collections;
using System.Collections.Generic;
using CORE;
using CORE.Extensions;
using CORE.FSM;
using DG.Tweening;
using UnityEngine;

public class GhostDeadState: State<Ghost, GhostState>
{
    private Sequence deathAnimation;

    protected override void init()
    {
        StateID = GhostState.Dead;
    }

    public override void Enter()
    {
        runDeathAnimation();
    }

    public override void Exit()
    {
        transform.localScale = new Vector3(1, 1, 1);
        
        deathAnimation.Kill();
        parent.SpriteRenderer.enabled = true;
        parent.SpriteRenderer.sprite = null;
        StopAllCoroutines();
        
        // Deactivating and reactivating the ghost object runs OnDisable and then OnEnable on its
        // components.
        parent.gameObject.SetActive(false);
        parent.gameObject.SetActive(true);
    }

    private void runDeathAnimation()
    {
        parent.SpriteRenderer.sprite = parent.SplashSprite;

        transform.localScale = new Vector3(1, 1, 1);
        deathAnimation = DOTween.Sequence();
        // Tweens localScale from its current value to 0.7 over 0.5 s; loops of -1 with Yoyo swing
        // it back and forth until Kill is called.
        deathAnimation.Append(DOTween.To(() => transform.localScale, x => transform.localScale = x,Vector3.one * 0.7f, 0.5f));
        deathAnimation.SetLoops(-1, LoopType.Yoyo);

        if (parent.DeathTime != -1)
        {
            parent.Invoke(() =>
            {
                StartCoroutine(blinking());
            },  parent.DeathTime);
        }
    }

    private IEnumerator blinking()
    {
        // The pulse is killed first so it cannot overwrite the reset scale while the sprite
        // blinks.
        transform.localScale = new Vector3(1, 1, 1);
        deathAnimation.Kill();
        parent.SpriteRenderer.enabled = false;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.enabled = true;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.enabled = false;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.enabled = true;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.enabled = false;

        yield return new WaitForSeconds(0.2f);
        parent.SpriteRenderer.enabled = true;

        // Six 0.2 s waits give three off/on blinks, so Scatter begins 1.2 s after blinking starts.
        yield return new WaitForSeconds(0.2f);

        fsm.ChangeState(GhostState.Scatter);
    }
}
